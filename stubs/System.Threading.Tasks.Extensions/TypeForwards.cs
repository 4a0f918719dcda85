// Replacement for the System.Threading.Tasks.Extensions assembly of NuGet, for Mono only: Debian's
// Mono 6.8 has ValueTask and its kin in mscorlib but lacks the facade that forwards this assembly
// there, so the NuGet copy's own ValueTask clashes with mscorlib's. This one only forwards. It is
// built with mcs against Mono's mscorlib and takes the NuGet copy's version and public key
// (Directory.Build.targets at the root).
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;

[assembly: System.Reflection.AssemblyVersion("4.2.0.1")]
[assembly: TypeForwardedTo(typeof(ValueTask))]
[assembly: TypeForwardedTo(typeof(ValueTask<>))]
[assembly: TypeForwardedTo(typeof(IValueTaskSource))]
[assembly: TypeForwardedTo(typeof(IValueTaskSource<>))]
[assembly: TypeForwardedTo(typeof(ValueTaskSourceStatus))]
[assembly: TypeForwardedTo(typeof(ValueTaskSourceOnCompletedFlags))]
[assembly: TypeForwardedTo(typeof(AsyncValueTaskMethodBuilder))]
[assembly: TypeForwardedTo(typeof(AsyncValueTaskMethodBuilder<>))]
[assembly: TypeForwardedTo(typeof(ConfiguredValueTaskAwaitable))]
[assembly: TypeForwardedTo(typeof(ConfiguredValueTaskAwaitable<>))]
[assembly: TypeForwardedTo(typeof(ValueTaskAwaiter))]
[assembly: TypeForwardedTo(typeof(ValueTaskAwaiter<>))]
[assembly: TypeForwardedTo(typeof(AsyncMethodBuilderAttribute))]
