// Stand-in for Mono.Android: the device host (stubs/AndroidHost) drives the lifecycle through internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AndroidHost")]
