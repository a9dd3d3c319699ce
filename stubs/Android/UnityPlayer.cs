// Stands in for the Java class com.unity3d.player.UnityPlayer: the game's activity.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new Activity();

        /// <summary>
        /// The activity has nothing to do here but be handed to the SDKs.
        /// </summary>
        private class Activity
        {
            public override string ToString()
            {
                return "UnityPlayerActivity";
            }
        }
    }
}
