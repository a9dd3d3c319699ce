using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartAsksForMissingPermissionsThenLoadsGame()
    {
        EngineHost.GrantedPermissions.Add("android.permission.READ_PHONE_STATE");
        Load("Start", 0.5f);
        Assert.True(Printed("有权限android.permission.READ_PHONE_STATE"));
        Assert.Contains("android.permission.WRITE_EXTERNAL_STORAGE", EngineHost.GrantedPermissions);
        Assert.Single(EngineHost.FindActive("HomeInfoControl"));
    }
}
