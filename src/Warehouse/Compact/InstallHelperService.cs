/*
 * Lets another app, named in a start intent, run in lock task mode while this app is the device
 * owner. OnStartCommand reads the package name from a matching intent and passes it to
 * SetLockTaskApp, which sets that one package as the allowed lock task list.
 */
using System;
using Android.App;
using Android.App.Admin;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Alnotor.Warehouse.Compact
{
	/// <summary>
	/// Exported so other apps can start it, but only callers holding the named permission.
	/// </summary>
	[Service(Name = "alnotor.warehouse.compact.InstallHelperService", Exported = true, Permission = "com.alnotor.InstallHelperPermission")]
	[IntentFilter(new[] { "alnotor.InstallHelper" })]
	public class InstallHelperService : Service
	{

		private void SetLockTaskApp(string targetPackageName)
		{
			try
			{
				DevicePolicyManager mDPM = (DevicePolicyManager)GetSystemService(DevicePolicyService);
				String mDeviceOwnerPackageName = this.PackageName;
				if (mDPM.IsDeviceOwnerApp(mDeviceOwnerPackageName)) //If this app is device owner
				{
					// allow some other app to start lock task
					ComponentName admin = new ComponentName(mDeviceOwnerPackageName, "alnotor.warehouse.compact.AdminReceiver");
					// This replaces the whole allow list, so any package allowed earlier is
					// dropped, and errors are caught and ignored below.
					mDPM.SetLockTaskPackages(admin, new string[] { targetPackageName });
				}
			}
			catch (Exception) 
			{
			}
		}

		public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
		{
			// A null intent, another action or a missing extra skips the change.
			if (intent?.Action == "alnotor.InstallHelper" && intent.HasExtra("PackageName"))
			{
				string packageName = intent.GetStringExtra("PackageName");
				SetLockTaskApp(packageName);
			}
			return base.OnStartCommand(intent, flags, startId);
		}

		public override IBinder OnBind(Intent intent)
		{
			return null;
		}
	}
}
