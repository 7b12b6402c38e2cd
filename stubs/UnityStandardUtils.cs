// Stand-in for Unity's standard utilities namespace, which GameManager imports and uses nothing of.
namespace UnityStandardUtils
{
	class Placeholder { }
}
