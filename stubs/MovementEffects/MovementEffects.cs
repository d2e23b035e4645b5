// Stand-in for the MovementEffects plug-in namespace (not available here): src only names it in a using line.
namespace MovementEffects {}
