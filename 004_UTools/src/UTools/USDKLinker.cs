/*
 * Keeps one persistent USDKLinker that assembles the SDK objects and holds inspector switches for
 * editor testing. On Awake, or on first Instance access, CreateLayout adds UAldenia under an
 * SDKLinkUI child, and UJavaInterface, UPayment and UPaymentSDK on a JavaInterface child when none
 * exist. It then links UPaymentSDK into UPayment and, in play mode, runs Init, which starts the
 * payment SDK, then UAldenia, then loads the payment table.
 */
using UnityEngine;

namespace UTools
{
	/// <summary>
	/// SDK与游戏连接纽带
	/// </summary>
	public class USDKLinker : MonoBehaviour {
		
		private bool hasInited = false; 
		/// <summary>
		/// Falls back to finding a USDKLinker in the scene, so one must exist there before the
		/// first access.
		/// </summary>
		public static USDKLinker Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = GameObject.FindObjectOfType<USDKLinker> ();
					_instance.CreateLayout();
				}
				
				return _instance;
			}
		} 
		
		static private USDKLinker _instance = null;
		
		void Awake()
		{
			Debug.Log("Awake");
			DontDestroyOnLoad(gameObject);
			_instance = this;
			CreateLayout();
		}

		void Init(){
			//加载计费表
			UPayment.Instance.paySDK.initPaymentSDK();
			UAldenia.Instance.initSDK();
			UPaymentConfigManager.Initialize();
		}
		
		public void CreateLayout () {
			Debug.Log("CreateLayout: " + hasInited + ", " + Application.isPlaying);
			// hasInited turns repeated calls from Awake and Instance into no-ops.
			if(hasInited) return;
			hasInited = true;
			
            if (GameObject.FindObjectOfType<UAldenia>() == null)
			{
				GameObject child = new GameObject("SDKLinkUI");
				child.transform.parent = this.transform;
                UAldenia.Instance = child.AddComponent<UAldenia>();
			}

            
			GameObject inition = GameObject.Find("JavaInterface");
			if(inition == null)
			{
				inition = new GameObject();
				inition.name = "JavaInterface";
				inition.transform.parent = this.transform;
			}
            
            if (GameObject.FindObjectOfType<UJavaInterface>() ==  null)
			{
				inition.AddComponent<UJavaInterface>();
			}
            if (GameObject.FindObjectOfType<UPayment>() == null)
			{
                UPayment tempPayment  = inition.AddComponent<UPayment>();
				UPayment.Instance = tempPayment;
			}
			var paySDK = GameObject.FindObjectOfType<UPaymentSDK>();
			if (paySDK ==  null)
			{
				paySDK = inition.AddComponent<UPaymentSDK>();
			}
			// Links the found or created UPaymentSDK unless UPayment already holds one.
			if (UPayment.Instance.paySDK ==  null)
			{
                UPayment.Instance.paySDK = paySDK;
			}
			
			// Init runs only in play mode, so editing the scene does not load SDKs or the payment
			// table.
			if(Application.isPlaying)
			{
				Init();
			}
		}
		
		[EditorName("游戏AppID", false)]
		[Space]
		public int appId;
		
		[EditorName("PC上测试UID", false)]
		public string testUIDPC = "";
		
		[EditorName("GP游戏", false)]
        public bool isGPGame;
		
		/// <summary>
		/// The card, special-user, gift, test-confirm and monthly toggles below are read through
		/// UPaymentSDK only in its editor branches.
		/// </summary>
		[EditorName("模拟电信卡-测试有效", false)]
		[Space]
		public bool mIsCTCardPC;
		[EditorName("模拟移动卡-测试有效", false)]
		public bool mIsCMUserPC;
		[EditorName("模拟联通卡-测试有效", false)]
		public bool mIsCUCardPC;
		[EditorName("模拟特殊用户-测试有效", false)]
		public bool mIsSpecialUserPC;
		[EditorName("模拟小额礼包-测试有效", false)]
		public bool mNeedShowSmallGiftPushPC;
		[EditorName("模拟虚拟计费-测试有效", false)]
		public bool useTestPayConfirmPC;
		
		[EditorName("模拟购买包月礼包-测试有效", false)]
		public bool mIsMonthlyStatusPC;
		
		[EditorName("模拟服务下发数据(key)-测试有效", false)]
		public string testParamKey = "";
		[EditorName("模拟服务下发数据(值)-测试有效", false)]
		public string testParamValue = "";
		
		[EditorName("模拟网络状态-测试有效", false)]
		public bool testInternetPC = true;

        [EditorName("模拟指定渠道-测试有效", false)]
        public string chanelId = "";
	}
}
