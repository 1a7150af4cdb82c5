global using Unity;
global using Unity.Injection;
global using Unity.Resolution;

// The files name the container's namespace as it was called before the Unity 5 package.
namespace Microsoft.Practices.Unity { }
