/*
 * Checks Start scene startup: it requests any permissions not yet granted and then loads the game,
 * which shows as one active HomeInfoControl object. While the host is paused it neither requests
 * nor loads, and both happen once the pause ends.
 */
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

    [Fact]
    public void StartWaitsForThePermissionDialogToGiveTheFocusBackBeforeLoadingGame()
    {
        // Pausing stands for the app losing focus to a permission dialog, so nothing may load
        // until it resumes.
        EngineHost.Pause(true);
        Load("Start", 0.5f);
        Assert.Empty(EngineHost.FindActive("HomeInfoControl"));
        Assert.False(Printed("RequestUserPermission android.permission.WRITE_EXTERNAL_STORAGE"));

        EngineHost.Pause(false);
        Wait(0.5f);
        Assert.Contains("android.permission.READ_EXTERNAL_STORAGE", EngineHost.GrantedPermissions);
        Assert.Single(EngineHost.FindActive("HomeInfoControl"));
    }
}
