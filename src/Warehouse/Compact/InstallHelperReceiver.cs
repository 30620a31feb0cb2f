/*
 * Acts on permission-guarded broadcasts: one adds a given package to the lock task allow-list,
 * another clears this app's device owner status, both through DevicePolicyManager. Each handled
 * request then broadcasts alnotor.InstallHelper.Result with a flag extra and, on failure, the
 * exception message.
 */
using System;
using Android.App;
using Android.App.Admin;
using Android.Content;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>
  /// The filter lists only the lock task action, so the remove action reaches this receiver only
  /// through an intent naming it explicitly.
  /// </summary>
  [BroadcastReceiver(Name = "alnotor.warehouse.compact.InstallHelperReceiver", Enabled = true, Exported = true, Permission = "com.alnotor.InstallHelperPermission")]
  [IntentFilter(new[] { "alnotor.InstallHelper" })]
  public class InstallHelperReceiver : BroadcastReceiver
  {
    public override void OnReceive(Context context, Intent intent)
    {
      if (intent.Action == "alnotor.InstallHelper")
      {
        // Without PackageName the request is dropped and no result is sent.
        if (intent.HasExtra("PackageName"))
        {
          var targetPackageName = intent.GetStringExtra("PackageName");
          SetLockTaskApp(context, targetPackageName);
        }
      }
      else
      if (intent.Action == "alnotor.InstallHelper.RemoveDeviceOwner")
      {
        RemoveDeviceOwner(context);
      }
    }

    void RemoveDeviceOwner(Context context)
    {
      var result = new Intent("alnotor.InstallHelper.Result");
      try
      {
        var dpm = (DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
        var myPackageName = context.PackageName;
        // If this app is not device owner, the result goes out with no resultRemoveFlag.
        if (dpm.IsDeviceOwnerApp(myPackageName))
        {
          dpm.ClearDeviceOwnerApp(myPackageName);
          result.PutExtra("resultRemoveFlag", true);
        }
      }
      catch (Exception ex)
      {
        result.PutExtra("resultRemoveFlag", false);
        result.PutExtra("exception", ex.Message);
      }

      try
      {
        context.SendBroadcast(result);
      }
      catch (Exception) { }
    }

    void SetLockTaskApp(Context context, string targetPackageName)
    {
      var result = new Intent("alnotor.InstallHelper.Result");
      try
      {
        var dpm = (DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
        // A package already permitted, or this app lacking device ownership, yields a result
        // without resultFlag.
        if (!dpm.IsLockTaskPermitted(targetPackageName))
        {
          var myPackageName = context.PackageName;
          if (dpm.IsDeviceOwnerApp(myPackageName))
          {
            var deviceAdmin = new ComponentName(myPackageName, "alnotor.warehouse.compact.AdminReceiver");
            // This replaces the allow-list, leaving only targetPackageName permitted; the
            // component name must match AdminReceiver's registered Name.
            dpm.SetLockTaskPackages(deviceAdmin, new[] { targetPackageName });
            result.PutExtra("resultFlag", true);
          }
        }
      }
      catch (Exception ex)
      {
        result.PutExtra("resultFlag", false);
        result.PutExtra("exception", ex.Message);
      }

      try
      {
        context.SendBroadcast(result);
      }
      catch (Exception) { }
    }
  }
}
