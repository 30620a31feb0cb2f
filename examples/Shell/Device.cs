// The device shell: plays Android's part for the app (a stand-in for a device), and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.App.Admin;
using Android.Content;

// Reads standard input until it ends and runs each line as one command, so the shell can be fed a
// script or typed at interactively.
var device = new Alnotor.AdminInstaller.Shell.Device(Console.Out);
for (string line; (line = Console.ReadLine()) != null;)
  device.Execute(line);

namespace Alnotor.AdminInstaller.Shell
{
  /// <summary>The device, and the app's context on it: its package, the device policy and broadcasts.</summary>
  public class Device : Context
  {
    /// <summary>
    /// There is a single Policy for each Device, and GetSystemService hands out this same instance,
    /// so every component the shell runs shares its owner and allowlist.
    /// </summary>
    public DevicePolicyManager Policy { get; } = new DevicePolicyManager();
    readonly TextWriter output;
    readonly string directory, package;
    readonly Type[] types;

    public Device(TextWriter output)
    {
      this.output = output;
      // Every type of the app assembly is kept for component lookup, and the package comes from
      // the manifest found beside that assembly.
      var app = Assembly.Load("AdminInstaller");
      types = app.GetTypes();
      directory = Path.GetDirectoryName(app.Location);
      package = (string)XDocument.Load(Path.Combine(directory, "Properties", "AndroidManifest.xml")).Root.Attribute("package");
    }

    public override string PackageName => package;
    /// <summary>
    /// Only the device policy service is known here; any other name gives null.
    /// </summary>
    public override object GetSystemService(string name) => name == DevicePolicyService ? Policy : null;
    /// <summary>
    /// Prints the action, then each extra as key=value after a space, e.g. "broadcast:
    /// alnotor.InstallHelper.Result resultFlag=True".
    /// </summary>
    public override void SendBroadcast(Intent intent) =>
      output.WriteLine("broadcast: " + intent.Action + string.Concat(intent.Extras.Select(e => $" {e.Key}={e.Value}")));

    /// <summary>
    /// A type without the attribute gives null, so Named and Targets never pick it.
    /// </summary>
    static string ReceiverName(Type type) => type.GetCustomAttribute<BroadcastReceiverAttribute>()?.Name;
    static string ServiceName(Type type) => type.GetCustomAttribute<ServiceAttribute>()?.Name;

    /// <summary>Runs one shell command; a command that can't be carried out prints a line of error.</summary>
    public void Execute(string line)
    {
      // Runs of spaces count as one separator, so no argument can contain a space.
      var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      try
      {
        // The first two words pick the command; an empty or one-word line falls to default.
        switch (string.Join(' ', args.Take(2)))
        {
          case "dpm set-device-owner":
            // A missing third word throws IndexOutOfRangeException, which the catch below prints.
            var admin = Named(args[2], ReceiverName);
            // Missing metadata gives "", which fails the "@xml/" test; "@xml/device_admin" needs
            // Resources/xml/device_admin.xml, since resource[5..] drops the prefix.
            var resource = admin.GetCustomAttributes<MetaDataAttribute>().FirstOrDefault(m => m.Name == "android.app.device_admin")?.Resource ?? "";
            if (!admin.IsSubclassOf(typeof(DeviceAdminReceiver)) || !resource.StartsWith("@xml/")
                || !File.Exists(Path.Combine(directory, "Resources", "xml", resource[5..] + ".xml")))
              throw new ArgumentException($"{args[2]} is not a device admin receiver with device_admin metadata");
            Policy.SetDeviceOwner(new ComponentName(package, ReceiverName(admin)));
            output.WriteLine("Success: Device owner set to " + args[2]);
            break;
          case "am broadcast":
            // Each matching receiver gets a fresh instance, in type order, with this device as its
            // context.
            var receivers = Targets(args, ReceiverName, out var intent);
            foreach (var receiver in receivers)
              ((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(this, intent);
            break;
          case "am startservice":
            // Targets has already set intent through its out argument before the throw reads
            // intent.Action; only the first matching service starts.
            var service = (Service)Activator.CreateInstance(Targets(args, ServiceName, out intent).FirstOrDefault()
              ?? throw new ArgumentException("no service for " + intent.Action));
            // Without a base context the service's PackageName, GetSystemService and SendBroadcast
            // would have nothing to forward to.
            service.AttachBaseContext(this);
            service.OnStartCommand(intent, 0, 1);
            break;
          case "dumpsys device_policy":
            // A null owner prints nothing after the colon.
            output.WriteLine($"Device owner: {Policy.DeviceOwner}");
            output.WriteLine("Lock task packages: " + string.Join(", ", Policy.LockTaskPackages));
            break;
          default:
            throw new ArgumentException("unknown command: " + line);
        }
      }
      catch (Exception e)
      {
        // Whatever a command already changed before failing stays changed.
        output.WriteLine("Error: " + e.Message);
      }
    }

    /// <summary>Builds the intent of `-a`, `-n` and `--es`, and finds the component named, or each whose filter lists the action.</summary>
    IEnumerable<Type> Targets(string[] args, Func<Type, string> name, out Intent intent)
    {
      intent = new Intent();
      string component = null;
      // Options begin after the two command words; each consumes the next word, and --es the next
      // two, so a missing value throws out of range.
      for (var i = 2; i < args.Length; i++)
        switch (args[i])
        {
          case "-a": intent.Action = args[++i]; break;
          case "-n": component = args[++i]; break;
          case "--es": intent.PutExtra(args[++i], args[++i]); break;
          default: throw new ArgumentException("unknown option: " + args[i]);
        }
      // Copied to a local because a lambda cannot capture an out parameter.
      var action = intent.Action;
      // With -n the action is not checked against filters; without -a the action is null and no
      // filter matches, so nothing is delivered.
      return component != null ? [Named(component, name)]
        : types.Where(t => name(t) != null && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action))).ToArray();
    }

    /// <summary>
    /// The component must equal package, a slash and the attribute name exactly, e.g.
    /// "com.alnotor.admininstaller/alnotor.warehouse.compact.AdminReceiver"; the first such type
    /// wins.
    /// </summary>
    Type Named(string component, Func<Type, string> name) =>
      types.FirstOrDefault(t => name(t) != null && component == package + "/" + name(t)) ?? throw new ArgumentException("no such component: " + component);
  }
}
