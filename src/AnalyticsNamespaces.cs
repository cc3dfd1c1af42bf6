// The analytics namespaces that the scripts name in their using lines; the types they held are not part of this code.
namespace Analytics
{
}

namespace ValbezoAnalytics
{
}
