// Stand-in for Mono.Android's Android.Views.IWindowManager: the device's display.
namespace Android.Views
{
    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }
}
