// Stand-in for the DoozyUI plug-in namespace (not available here): src only names it in a using line.
namespace DoozyUI {}
