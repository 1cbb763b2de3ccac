// Stand-in for the Unity engine (see README). Filled by the build issue.
namespace UnityEngine { }
