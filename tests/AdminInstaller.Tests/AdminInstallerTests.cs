/*
 * Drives the app through the device shell with the same commands adb would send, and checks both
 * what the shell prints and the policy state left behind. xUnit builds a fresh instance for each
 * test, so each test gets its own Device, output writer and policy. Run clears the output before
 * every command, so only the last command's lines are compared. Most tests make the app's
 * AdminReceiver device owner before the calls that need it.
 */
using System.IO;
using System.Reflection;
using Alnotor.Warehouse.Compact;
using Android.App;
using Alnotor.AdminInstaller.Shell;
using Android.Content;
using Xunit;

namespace Alnotor.AdminInstaller.Tests
{
  public class AdminInstallerTests
  {
    const string App = "com.alnotor.admininstaller";
    const string Allow = "am broadcast -a alnotor.InstallHelper --es PackageName ";
    /// <summary>
    /// Names the receiver with -n, so it is delivered without matching its filter on the action.
    /// </summary>
    const string Remove = "am broadcast -a alnotor.InstallHelper.RemoveDeviceOwner -n " + App + "/alnotor.warehouse.compact.InstallHelperReceiver";
    const string Result = "broadcast: alnotor.InstallHelper.Result";
    readonly StringWriter output = new StringWriter();
    readonly Device device;

    public AdminInstallerTests()
    {
      device = new Device(output);
    }

    /// <summary>Runs the commands and returns what the shell printed for the last one.</summary>
    string Run(params string[] lines)
    {
      foreach (var line in lines)
      {
        // Without clearing, earlier commands' lines would be compared too; TrimEnd drops the final
        // newline.
        output.GetStringBuilder().Clear();
        device.Execute(line);
      }
      return output.ToString().TrimEnd();
    }

    void BecomeOwner() => Run("dpm set-device-owner " + App + "/alnotor.warehouse.compact.AdminReceiver");

    [Fact]
    public void BecomesDeviceOwnerThroughAdminReceiver()
    {
      BecomeOwner();
      Assert.Equal(new ComponentName(App, "alnotor.warehouse.compact.AdminReceiver"), device.Policy.DeviceOwner);
    }

    [Fact]
    public void BroadcastPutsPackageAloneOnAllowlist()
    {
      BecomeOwner();
      // The second allow replaces the first rather than adding to it.
      Assert.Equal(Result + " resultFlag=True", Run(Allow + "com.example.first", Allow + "com.example.second"));
      Assert.Equal(["com.example.second"], device.Policy.LockTaskPackages);
    }

    [Fact]
    public void BroadcastByNameRemovesDeviceOwner()
    {
      BecomeOwner();
      Assert.Equal(Result + " resultRemoveFlag=True", Run(Remove));
      Assert.Null(device.Policy.DeviceOwner);
    }

    [Fact]
    public void ServicePutsPackageOnAllowlist()
    {
      BecomeOwner();
      Assert.Equal("", Run("am startservice -a alnotor.InstallHelper --es PackageName com.example.kiosk"));
      Assert.Equal(["com.example.kiosk"], device.Policy.LockTaskPackages);
      // The service must be guarded by the same permission as the receiver.
      Assert.Equal(typeof(InstallHelperReceiver).GetCustomAttribute<BroadcastReceiverAttribute>().Permission, typeof(InstallHelperService).GetCustomAttribute<ServiceAttribute>().Permission);
    }

    [Fact]
    public void ResultHasNoFlagWithoutPackageOrWhenNothingIsDone()
    {
      // Without a PackageName extra nothing is broadcast back at all.
      Assert.Equal("", Run("am broadcast -a alnotor.InstallHelper"));
      Assert.Equal(Result, Run(Allow + "com.example.kiosk"));
      Assert.Equal(Result, Run(Remove));
      BecomeOwner();
      // Allowing a package already on the list again gives a Result without flag.
      Assert.Equal(Result, Run(Allow + "com.example.kiosk", Allow + "com.example.kiosk"));
    }

    [Fact]
    public void RefusedLockTaskCallGivesFalseWithException()
    {
      // The owner is a different receiver, so the app's lock-task call with its own AdminReceiver
      // is refused, and the refusal message is returned as the exception extra.
      device.Policy.SetDeviceOwner(new ComponentName(App, "alnotor.warehouse.compact.OtherReceiver"));
      Assert.StartsWith(Result + " resultFlag=False exception=Admin " + App + "/alnotor.warehouse.compact.AdminReceiver", Run(Allow + "com.example.kiosk"));
      Assert.Empty(device.Policy.LockTaskPackages);
    }
  }
}
