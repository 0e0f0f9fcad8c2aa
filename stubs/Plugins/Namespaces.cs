// Stand-in for the crash-report and P31 plug-ins: UiMgr only names their namespaces in using
// directives. Compiled with the game's own code (src/Game.csproj), since an empty namespace is seen
// only inside its own assembly.
namespace P31 { }
namespace CrashReport { }
