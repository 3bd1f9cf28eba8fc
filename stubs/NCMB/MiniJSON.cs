// Stand-in for the MiniJSON helper that ships with the NCMB client: src/NCMB/Internal/ConnectType.cs
// names its namespace and uses nothing from it, so only the namespace is here.
namespace MiniJSON
{
}
