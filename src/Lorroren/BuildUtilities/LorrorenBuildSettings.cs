/*
 * Keeps build and plugin settings in one ScriptableObject and exposes them as static properties.
 * Each property reads or writes a field of a single shared instance. That instance is loaded once
 * from a Resources asset, or created in memory when no such asset is found. Default values come by
 * reflection from public fields of other classes looked up by name, and a missing class or field
 * yields an empty string or false. A setter stores a value and calls DirtyEditor only when the
 * value differs from the stored one.
 */
using UnityEngine;

namespace Lorroren.BuildUtilities
{
	public class LorrorenBuildSettings : ScriptableObject 
	{
		/*
		 * Setting Constants
		 */
		public static int OS_TARGET_ANDROID = 1;
		/// <summary>
		/// By name these pair with the Select* index properties below: 0 or 1 for OS and build
		/// target, and 0 to 2 for the Xcode scheme. The setters store any int, so nothing here
		/// keeps an index within these values.
		/// </summary>
		public static int OS_TARGET_IOS = 0;
		public static int TARGET_INC = 1;
		public static int TARGET_KK = 0;
		public static int XCODE_SCHEME_ADHOC = 1;
		public static int XCODE_SCHEME_APPSTORE = 0;
		public static int XCODE_SCHEME_DEBUG = 2;

		/*
		 * Setting Value
		 */
		[SerializeField]
		private int selectOSTargetIdx;

		[SerializeField]
		private int selectBuildTargetIdx;

		[SerializeField]
		private int selectiOSScheme;

		[SerializeField]
		private bool androidUseForceInternalStorage;

		[SerializeField]
		private bool idManagerImported;

		[SerializeField]
		private bool httpAssetImported;

		[SerializeField]
		private bool loginManagerImported;

		[SerializeField]
		private bool fileManagerImported;

		[SerializeField]
		private bool resourceManagerImported;

		[SerializeField]
		private string daldatraAppId = string.Empty;

		[SerializeField]
		private string androidGCMSenderID = string.Empty;

		[SerializeField]
		private string androidPreferenceKey = string.Empty;

		[SerializeField]
		private string androidUUIDInitURL = string.Empty;

		[SerializeField]
		private string androidUUIDRequestURL = string.Empty;

		[SerializeField]
		private string androidUUIDInitURLDebug = string.Empty;

		[SerializeField]
		private string androidUUIDRequestURLDebug = string.Empty;

		[SerializeField]
		private string iosKeyChainAccessGroup = string.Empty;

		[SerializeField]
		private string iosKeyChainUserName = string.Empty;

		[SerializeField]
		private string cryptoKey = string.Empty;

		[SerializeField]
		private string loginConsumerKey = string.Empty;

		[SerializeField]
		private string loginConsumerSecret = string.Empty;

		[SerializeField]
		private string loginToken = string.Empty;

		[SerializeField]
		private string loginTokenSecret = string.Empty;

		/// <summary>
		/// Resources.Load takes a name without folder or extension, so the asset must be called
		/// LorrorenBuildSettings.asset and sit inside a Resources folder.
		/// </summary>
		private const string lorrorenBuildSettingsAssetName = "LorrorenBuildSettings";

		private const string lorrorenBuildSettingsPath = "Lorroren/BuildUtilities/Resources";

		private const string lorrorenBuildSettingsAssetExtension = ".asset";

		/// <summary>
		/// Shared object behind every static property; it stays null until Instance is first read.
		/// </summary>
		private static LorrorenBuildSettings instance;

		/// <summary>
		/// Unity runs this constructor for CreateInstance and also before it fills an instance from
		/// the asset. The reflected values set here are therefore only defaults, and serialized
		/// values replace them on load.
		/// </summary>
		private LorrorenBuildSettings()
		{
			// GCM Sender id init
			androidGCMSenderID = "YOUR_GCM_SENDER_ID";

			// init from string constant
			daldatraAppId = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierManager", "AppId");
			androidPreferenceKey = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "SHARED_PREFERNCE_NAME");
			androidUUIDInitURL = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "RELEASE_INIT_URL");
			androidUUIDRequestURL = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "RELEASE_REQUEST_URL");
			androidUUIDInitURLDebug = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "DEVELOP_INIT_URL");
			androidUUIDRequestURLDebug = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "DEVELOP_REQUEST_URL");
			androidUseForceInternalStorage = GetBoolFromClass ("Lorroren.FileManager.FileManager", "ForceSwitchInternal");
			cryptoKey = GetStringFromClass ("Lorroren.Http.APIConfig", "DEFAULT_CRYPT_KEY");
			loginConsumerKey = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_CONSUMERKEY");
			loginConsumerSecret = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_CONSUMERSECRET");
			loginToken = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_TOKEN");
			loginTokenSecret = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_TOKENSECRET");

		}

		/*
		 * Return static instance all values
		 * To use multy value, should use private static instance by this way.
		 */
		private static LorrorenBuildSettings Instance {
			// The asset is loaded once and cached. If no asset named LorrorenBuildSettings exists in
			// a Resources folder, an in-memory instance with constructor defaults is used instead.
			get {
				// Unity's overloaded null check also treats a destroyed object as null, so a
				// destroyed instance causes a fresh load.
				if (instance == null) {
					// Check resource exist
					instance = Resources.Load (lorrorenBuildSettingsAssetName) as LorrorenBuildSettings;

					// Also reached when an asset with that name exists but is not a
					// LorrorenBuildSettings, because the as cast yields null.
					if (instance == null) {
						//No instance created..create one
						instance = ScriptableObject.CreateInstance<LorrorenBuildSettings>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Reapplies the reflected defaults to whatever Instance holds, including a loaded asset.
		/// It goes through the public setters so each changed value reaches DirtyEditor. It leaves
		/// the selection indices, keychain strings and imported flags unchanged.
		/// </summary>
		public static void InitDefaultSettings() {
			/*
			 * GCM Sender id init
			 */ 
			AndroidGCMSenderID = "YOUR_GCM_SENDER_ID";

			DaldatraAppID = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierManager", "AppId");
			AndroidPreferenceKey = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "SHARED_PREFERNCE_NAME");
			AndroidUUIDInitURL = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "RELEASE_INIT_URL");
			AndroidUUIDRequestURL = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "RELEASE_REQUEST_URL");
			AndroidUUIDInitURLDebug = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "DEVELOP_INIT_URL");
			AndroidUUIDRequestURLDebug = GetStringFromClass ("Lorroren.NativeInterfaces.DaldatraIdentifierPluginAndroid", "DEVELOP_REQUEST_URL");
			AndroidUseForceInternalStorage = GetBoolFromClass ("Lorroren.FileManager.FileManager", "ForceSwitchInternal");
			CryptoKey = GetStringFromClass ("Lorroren.Http.APIConfig", "DEFAULT_CRYPT_KEY");
			LoginConsumerKey = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_CONSUMERKEY");
			LoginConsumerSecret = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_CONSUMERSECRET");
			LoginToken = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_TOKEN");
			LoginTokenSecret = GetStringFromClass ("Lorroren.Login.LoginConfig", "DEFAULT_TOKENSECRET");
		}

		private static bool GetBoolFromClass(string classname, string membername) {
			// Type.GetType with a namespace-qualified name and no assembly name searches only the
			// calling assembly and mscorlib. A class compiled into another assembly is not found,
			// and the result is false.
			System.Type t = System.Type.GetType(classname);
			// GetField with default flags finds only public fields, including const ones. A
			// property or non-public field with that name counts as missing.
			if(null == t || null == t.GetField(membername)) return false;
			try
			{
				// GetValue(null) throws for an instance field, and the unboxing cast throws for a
				// non-bool field; both cases are logged and return false.
				bool value = (bool)t.GetField(membername).GetValue(null);

				return value;
			}
			catch(System.Exception ex)
			{
				Debug.Log(" GetBoolFromClass Exception : " + ex.ToString());
				return false;
			}
		}

		private static string GetStringFromClass(string classname, string membername)
		{
			System.Type t = System.Type.GetType(classname);
			// Same lookup rules as GetBoolFromClass, but an unknown class or field gives
			// string.Empty.
			if(null == t || null == t.GetField(membername)) return string.Empty;
			try
			{
				// A field of another type fails the cast and gives string.Empty, but a string
				// field holding null is returned as null.
				string value = (string)t.GetField(membername).GetValue(null);

				return value;
			}
			catch(System.Exception ex)
			{
				Debug.Log(" GetStringFromClass Exception : " + ex.ToString());
				return string.Empty;
			}
		}

		private bool IsExistFile(string path, string name) {
		    // path and name are joined by plain concatenation, so path must end with a separator.
		    // For example, "Lorroren/BuildUtilities/Resources/" + "LorrorenBuildSettings.asset" resolves
		    // under the Assets folder.
		    string s = System.IO.Path.Combine(Application.dataPath, path + name);
			if (System.IO.File.Exists(s)) {
		        return true;
		    }

			return false;
		}

		#region select OS
		/// <summary>
		/// Every static property reads through Instance, so the first access to any of them loads
		/// or creates the shared object. For example, with no asset present, SelectOSTargetIdx
		/// returns the int default 0, which equals OS_TARGET_IOS.
		/// </summary>
		public static int SelectOSTargetIdx {
			get { return Instance.selectOSTargetIdx; }
			set {
				// Writing the value already stored leaves the field untouched and skips
				// DirtyEditor; each setter below uses the same comparison.
				if (Instance.selectOSTargetIdx != value) {
					Instance.selectOSTargetIdx = value;
					DirtyEditor ();
				}
			}
		}
		#endregion
		#region GCM
		/// <summary>
		/// Both the constructor and InitDefaultSettings set this to the same fixed text rather than
		/// a reflected value.
		/// </summary>
		public static string AndroidGCMSenderID {
			get { return Instance.androidGCMSenderID; }
			set {
				if (Instance.androidGCMSenderID != value) {
					Instance.androidGCMSenderID = value;
					DirtyEditor ();
				}
			}
		}
		#endregion GCM

		#region select build target
		public static int SelectBuildTargetIdx {
			get { return Instance.selectBuildTargetIdx; }
			set {
				if (Instance.selectBuildTargetIdx != value) {
					Instance.selectBuildTargetIdx = value;
					DirtyEditor ();
				}
			}
		}
		#endregion select build target

		#region select ios scheme
		public static int SelectiOSScheme {
			get { return Instance.selectiOSScheme; }
			set {
				if (Instance.selectiOSScheme != value) {
					Instance.selectiOSScheme = value;
					DirtyEditor ();
				}
			}
		}
		#endregion select ios scheme


		#region daldatra android identifier manager
		public static string AndroidPreferenceKey { 
			get { return Instance.androidPreferenceKey; }
			set {
				if (Instance.androidPreferenceKey != value) {
					Instance.androidPreferenceKey = value;
					DirtyEditor ();
				}
			}
		}

		public static string AndroidUUIDInitURL { 
			get { return Instance.androidUUIDInitURL; }
			set {
				if (Instance.androidUUIDInitURL != value) {
					Instance.androidUUIDInitURL = value;
					DirtyEditor ();
				}
			}
		}

		public static string AndroidUUIDRequestURL {
			get { return Instance.androidUUIDRequestURL; }
			set {
				if (Instance.androidUUIDRequestURL != value) {
					Instance.androidUUIDRequestURL = value;
					DirtyEditor ();
				}
			}
		}

		public static string AndroidUUIDInitURLDebug { 
			get { return Instance.androidUUIDInitURLDebug; }
			set {
				if (Instance.androidUUIDInitURLDebug != value) {
					Instance.androidUUIDInitURLDebug = value;
					DirtyEditor ();
				}
			}
		}

		public static string AndroidUUIDRequestURLDebug {
			get { return Instance.androidUUIDRequestURLDebug; }
			set {
				if (Instance.androidUUIDRequestURLDebug != value) {
					Instance.androidUUIDRequestURLDebug = value;
					DirtyEditor ();
				}
			}
		}

		/// <summary>
		/// No default source exists for the two keychain values. They start empty and change only
		/// through these setters or the asset.
		/// </summary>
		public static string IosKeyChainAccessGroup {
			get { return Instance.iosKeyChainAccessGroup; }
			set {
				if (Instance.iosKeyChainAccessGroup != value) {
					Instance.iosKeyChainAccessGroup = value;
					DirtyEditor ();
				}
			}
		}

		public static string IosKeyChainUserName {
			get { return Instance.iosKeyChainUserName; }
			set {
				if (Instance.iosKeyChainUserName != value) {
					Instance.iosKeyChainUserName = value;
					DirtyEditor ();
				}
			}
		}

		public static string DaldatraAppID {
			get { return Instance.daldatraAppId; }
			set {
				if (Instance.daldatraAppId != value) {
					Instance.daldatraAppId = value;
					DirtyEditor ();
				}
			}
		}
		#endregion

		#region Http Asset

		/// <summary>
		/// An empty value here can mean APIConfig.DEFAULT_CRYPT_KEY was not found or could not be
		/// read.
		/// </summary>
		public static string CryptoKey {
			get { return Instance.cryptoKey; }
			set {
				if (Instance.cryptoKey != value) {
					Instance.cryptoKey = value;
					DirtyEditor ();
				}
			}
		}

		#endregion


		#region Login Asset

		/// <summary>
		/// Each of the four login values is looked up separately in LoginConfig, so some can be
		/// filled while others stay empty.
		/// </summary>
		public static string LoginConsumerKey {
			get { return Instance.loginConsumerKey; }
			set {
				if (Instance.loginConsumerKey != value) {
					Instance.loginConsumerKey = value;
					DirtyEditor ();
				}
			}
		}

		public static string LoginConsumerSecret {
			get { return Instance.loginConsumerSecret; }
			set {
				if (Instance.loginConsumerSecret != value) {
					Instance.loginConsumerSecret = value;
					DirtyEditor ();
				}
			}
		}

		public static string LoginToken {
			get { return Instance.loginToken; }
			set {
				if (Instance.loginToken != value) {
					Instance.loginToken = value;
					DirtyEditor ();
				}
			}
		}

		public static string LoginTokenSecret {
			get { return Instance.loginTokenSecret; }
			set {
				if (Instance.loginTokenSecret != value) {
					Instance.loginTokenSecret = value;
					DirtyEditor ();
				}
			}
		}

		#endregion


		#region File Manager

		public static bool AndroidUseForceInternalStorage {
			get { return Instance.androidUseForceInternalStorage; }
			set {
				if (Instance.androidUseForceInternalStorage != value) {
					Instance.androidUseForceInternalStorage = value;
					DirtyEditor ();
				}
			}
		}

		#endregion 




		#region Compile directive cache

		/// <summary>
		/// These flags get no reflected default. They are false in a fresh instance and change only
		/// through their setters or the asset.
		/// </summary>
		public static bool IdManagerImported {
			get { return Instance.idManagerImported; }
			set {
				if (Instance.idManagerImported != value) {
					Instance.idManagerImported = value;
					DirtyEditor ();
				}
			}
		}

		public static bool HttpAssetImported {
			get { return Instance.httpAssetImported; }
			set {
				if (Instance.httpAssetImported != value) {
					Instance.httpAssetImported = value;
					DirtyEditor ();
				}
			}
		}

		public static bool LoginManagerImported {
			get { return Instance.loginManagerImported; }
			set {
				if (Instance.loginManagerImported != value) {
					Instance.loginManagerImported = value;
					DirtyEditor ();
				}
			}
		}

		public static bool FileManagerImported {
			get { return Instance.fileManagerImported; }
			set {
				if (Instance.fileManagerImported != value) {
					Instance.fileManagerImported = value;
					DirtyEditor ();
				}
			}
		}

		public static bool ResourceManagerImported {
			get { return Instance.resourceManagerImported; }
			set {
				if (Instance.resourceManagerImported != value) {
					Instance.resourceManagerImported = value;
					DirtyEditor ();
				}
			}
		}
		#endregion

		/// <summary>
		/// Called by each property setter, only after a value has actually changed;
		/// InitDefaultSettings reaches it through those setters.
		/// </summary>
		private static void DirtyEditor() {
		}
    }
}
