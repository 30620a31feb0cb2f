// A stand-in for the Android platform: only the types and members that the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Android.Content;

namespace Android.App
{
  public sealed class BroadcastReceiverAttribute : Attribute
  {
    public string Name { get; set; }
    public bool Enabled { get; set; }
    public bool Exported { get; set; }
    public string Permission { get; set; }
  }

  public sealed class ServiceAttribute : Attribute
  {
    public string Name { get; set; }
    public bool Exported { get; set; }
    public string Permission { get; set; }
  }

  public sealed class IntentFilterAttribute(string[] actions) : Attribute
  {
    public string[] Actions { get; } = actions;
  }

  public sealed class MetaDataAttribute(string name) : Attribute
  {
    public string Name { get; } = name;
    public string Resource { get; set; }
  }

  public enum StartCommandResult { Sticky = 1 }

  public enum StartCommandFlags { }

  public abstract class Service : Context
  {
    public virtual StartCommandResult OnStartCommand(Intent intent, [Runtime.GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    public abstract OS.IBinder OnBind(Intent intent);
  }
}

namespace Android.App.Admin
{
  public class DeviceAdminReceiver : BroadcastReceiver
  {
    /// <summary>
    /// The body is empty in this stub, whereas Android's DeviceAdminReceiver.OnReceive dispatches
    /// admin actions to callbacks such as OnEnabled.
    /// </summary>
    public override void OnReceive(Context context, Intent intent) { }
  }

  /// <summary>Keeps the device owner's admin component and the lock-task allowlist.</summary>
  public class DevicePolicyManager
  {
    public ComponentName DeviceOwner { get; private set; }
    public string[] LockTaskPackages { get; private set; } = [];

    /// <summary>What `dpm set-device-owner` does on a device.</summary>
    public void SetDeviceOwner(ComponentName admin) => DeviceOwner = admin;

    public bool IsDeviceOwnerApp(string packageName) => DeviceOwner?.PackageName == packageName;

    public void ClearDeviceOwnerApp(string packageName)
    {
      if (!IsDeviceOwnerApp(packageName))
        throw new SecurityException("clearDeviceOwner can only be called by the device owner");
      DeviceOwner = null;
      LockTaskPackages = [];
    }

    public bool IsLockTaskPermitted(string packageName) => LockTaskPackages.Contains(packageName);

    public void SetLockTaskPackages(ComponentName admin, string[] packages)
    {
      if (admin != DeviceOwner)
        throw new SecurityException($"Admin {admin} is not the device owner");
      LockTaskPackages = packages;
    }
  }
}

namespace Android.Content
{
  /// <summary>The app's view of the device; whoever hosts the app overrides it or attaches one.</summary>
  public abstract class Context
  {
    public const string DevicePolicyService = "device_policy";
    Context baseContext;

    public void AttachBaseContext(Context context) => baseContext = context;
    public virtual string PackageName => baseContext.PackageName;
    public virtual object GetSystemService(string name) => baseContext.GetSystemService(name);
    public virtual void SendBroadcast(Intent intent) => baseContext.SendBroadcast(intent);
  }

  public abstract class BroadcastReceiver
  {
    public abstract void OnReceive(Context context, Intent intent);
  }

  public record ComponentName(string PackageName, string ClassName)
  {
    /// <summary>
    /// This gives package/class, as Android's FlattenToString does; Android's ToString wraps it in
    /// ComponentInfo{…}.
    /// </summary>
    public override string ToString() => PackageName + "/" + ClassName;
  }

  public class Intent(string action = null)
  {
    public string Action { get; set; } = action;
    /// <summary>
    /// Extras is never null in this stub, whereas Android's Intent.Extras gives null when no extra
    /// was added.
    /// </summary>
    public Dictionary<string, object> Extras { get; } = [];

    public bool HasExtra(string name) => Extras.ContainsKey(name);
    public string GetStringExtra(string name) => Extras.GetValueOrDefault(name) as string;
    public void PutExtra(string name, object value) => Extras[name] = value;
  }
}

namespace Android.OS
{
  public interface IBinder { }
}

namespace Android.Runtime
{
  public sealed class GeneratedEnumAttribute : Attribute { }

  public static class ResourceIdManager
  {
    /// <summary>Xamarin merges library resource ids here; the app has no library resources.</summary>
    public static void UpdateIdValues() { }
  }
}
