// Stands in for the Pangle Unity SDK's ad request description (ByteDance.Union.AdSlot and its
// Builder): it only carries what the request was built with.
namespace ByteDance.Union
{
    public sealed class AdSlot
    {
        internal string CodeId;
        internal int ImageWidth;
        internal int ImageHeight;
        internal float ExpressWidth;
        internal float ExpressHeight;
        internal int AdCount;

        private AdSlot() { }

        public sealed class Builder
        {
            private readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.CodeId = codeId;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                slot.ImageWidth = width;
                slot.ImageHeight = height;
                return this;
            }

            public Builder SetExpressViewAcceptedSize(float width, float height)
            {
                slot.ExpressWidth = width;
                slot.ExpressHeight = height;
                return this;
            }

            public Builder SetAdCount(int count)
            {
                slot.AdCount = count;
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }
}
