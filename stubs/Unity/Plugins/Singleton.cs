// Stand-in for the Stan's Assets common singleton (SA.Common.Pattern.Singleton<T>), the base of the
// mobile plug-in services: the first use of Instance (or the older lower-case instance) makes the
// service's object, kept across scene loads, as the plug-in does inside Unity.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T current;

		public static T Instance
		{
			get
			{
				if (current == null)
				{
					GameObject owner = new GameObject(typeof(T).FullName);
					DontDestroyOnLoad(owner);
					current = owner.AddComponent<T>();
				}
				return current;
			}
		}

		public static T instance
		{
			get { return Instance; }
		}
	}
}
