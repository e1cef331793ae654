// Stand-in for Mono.Android's Android.Views.InputMethods.ImeAction: the keyboard action an editor reports.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6
    }
}
