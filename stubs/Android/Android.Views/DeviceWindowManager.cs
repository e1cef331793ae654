// Stand-in for the window manager service behind Mono.Android's IWindowManager.
namespace Android.Views
{
    internal sealed class DeviceWindowManager : IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}
