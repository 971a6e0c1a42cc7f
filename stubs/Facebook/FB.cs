// Stand-in for the Facebook SDK's FB.Init (plug-in not served by any registry): initialises at once.
namespace Facebook.Unity {
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB {
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
			if (onInitComplete != null) {
				onInitComplete();
			}
		}
	}
}
