/*
 * Registers a device admin component with no behaviour of its own, guarded by BIND_DEVICE_ADMIN
 * and described by the dummy_admin_receiver XML resource.
 */
using Android.App;
using Android.App.Admin;
using Android.Content;

namespace Alnotor.Warehouse.Compact
{
  [BroadcastReceiver(Name="alnotor.warehouse.compact.AdminReceiver", Enabled=true, Permission="android.permission.BIND_DEVICE_ADMIN")]
  [IntentFilter(new[] { "android.app.action.DEVICE_ADMIN_ENABLED" })]
  [MetaData("android.app.device_admin", Resource = "@xml/dummy_admin_receiver")]
  public class AdminReceiver : DeviceAdminReceiver  
  {
  }
}
