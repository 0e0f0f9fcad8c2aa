/*
 * Handles Google Play in-app billing through the Prime31 GoogleIAB plugin to sell and restore the
 * ad-removal product. Init sets the key and subscribes handlers to GoogleIABManager's static
 * events. InitInApp then starts the service, and the billing-supported callback sets
 * FinishPrepareBuy_ and queries inventory for all three product IDs. The inventory callbacks call
 * SetRemoveAdd when the owned list holds the second ID, or when the query fails, and then load the
 * next level in both cases. A purchase success, or an already-owned failure with no saved flag,
 * grants 20000 gold, saves BUY_STRING_, calls SetRemoveAdd and hides the RevMob banner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class StoreManager : BaseSingleton<StoreManager> {

	/// <summary>
	/// Only index 1 is used for buying and for matching owned or bought products, while the whole
	/// array is passed to queryInventory.
	/// </summary>
	string [] ItemArray_ = new string[] {
		"remove_ad", "com.sh.remove_ad", "com.sh.remove_ad2"
	};

	/// <summary>
	/// Set true only by billingSupportedEvent, and Init returns early while it is true so the
	/// handlers are not subscribed twice; FinishInit, FinishInApp and a failed inventory query
	/// clear it.
	/// </summary>
	public bool			FinishPrepareBuy_ = false;
	public string 		StoreKey_ = string.Empty;
	
	/// <summary>
	/// Must run before InitInApp so the handlers are attached when the plugin raises its events.
	/// </summary>
	public void Init() {
		if ( FinishPrepareBuy_ == true ) return;

        StoreKey_ = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

       LinkEventHandler();
	}
	
	/// <summary>
	/// Each += here is paired with a -= in UnLinkEventHandler; the events are static, so these
	/// handlers stay attached until unlinked.
	/// </summary>
	void LinkEventHandler() {
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	/// <summary>
	/// Reached when billing is not supported; it resets the ready flag and detaches all nine
	/// handlers.
	/// </summary>
	public void FinishInit() {
		FinishPrepareBuy_ = false;
		UnLinkEventHandler();
	}
	
	void UnLinkEventHandler() {
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}		

	
	void billingSupportedEvent() {
		Debug.Log( "billingSupportedEvent" );
        FinishPrepareBuy_ = true;
        // 인앱 정상 초기화되었습니다. 구매 가능 목록을 받아옵니다.
        Req_Skus_Inventory();
	}
	
	
	void billingNotSupportedEvent( string error ) {
		FinishInit();
	}
	
	
	/// <summary>
	/// Loads the next level whether or not the ad-removal product is among the purchases, so an
	/// empty list only skips the restore step.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		Debug.Log( "queryInventorySucceededEvent" );
		
		foreach( GooglePurchase item in purchases ) {
			if( string.Compare( item.productId, ItemArray_[ 1 ] ) == 0 )
			{
				Debug.Log( string.Format( "bought {0}", item ) );
                // Stores its flag under ConstValues.ANDROID_BOUGHT_, a different key from
                // BUY_STRING_.
                PlayerPrefs.SetInt(ConstValues.ANDROID_BOUGHT_, 1);
                BaseSingleton<ETCInfoManager>.Instance.SetRemoveAdd();
			}
		}		

        // 광고 제거 사서 넘어가게 합니다.
        IntroManager.LoadNextLevel();
	}
	
	
	void queryInventoryFailedEvent( string error ) {
		Debug.Log( string.Format( "queryInventoryFailedEvent {0}", error ) );
        FinishPrepareBuy_ = false;

        BaseSingleton<ETCInfoManager>.Instance.SetRemoveAdd();

        // 광고 제거 사서 넘어가게 합니다. / 인앱 초기화실패 했지만 광고 제거 정보는 초기화되었습니다.
        IntroManager.LoadNextLevel();
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string signed_data, string signature ) {
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent" );
		Debug.Log( signature );
		Debug.Log( signed_data );
		
		var hash = (Hashtable)Json.jsonDecode( signed_data );
		if( !hash.ContainsKey( "developerPayload" ) )
			return;
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase ) {
		Debug.Log( string.Format( "purchaseSucceededEvent: {0}", purchase ) );
		// Only the product at index 1 grants rewards; any other product ID is logged and otherwise
		// ignored.
		if( string.Compare( purchase.productId, ItemArray_[ 1 ] ) == 0 )
		{
            BaseSingleton<PlayerManager>.Instance.AddCurGold(20000);

			PlayerPrefs.SetInt( BUY_STRING_, 1 );
            BaseSingleton<ETCInfoManager>.Instance.SetRemoveAdd();

            #region 레브모 관련 수정
            if (RevMobMgr.revmob != null)
            {
                RevMobMgr.revmob.HideBanner();
            }
            #endregion
        }
	}
	
	
	void purchaseFailedEvent( string error, int someerror ) {
		Debug.Log( string.Format( "purchaseFailedEvent : {0}", error ) );
        // Grants the same 20000 gold and ad removal as a success, but only when the error text has
        // the already-owned code past its first character and the saved BUY_STRING_ value is 0
        // (GetInt gives 0 for a missing key); setting the flag first stops a repeated failure from
        // paying again.
        if (error.IndexOf("7:Item Already Owned") > 0 && PlayerPrefs.GetInt(BUY_STRING_) == 0)
        {
            // 이미 구매되어있었는데 이전에 설치되어서 정보가 유지 안 된 것 같은 경우가 있습니다.
            // 어차피 구매해야할 정보 처리를 하는 곳에서는 이 오류가 진행되지 않기 때문에 다음과 같이 처리에 주의해야 합니다.
            // 플레이어 설정의 광고 제거 정보 저장이 0일 경우입니다. 확인 해보면 광고제거 돈 나가긴 했는데 그 구매에 대한 정보가 유지 안 되어있을때가 있습니다
            // 그럴때만 구매 비용만큼 준다.
            // 추가로 그럴 때가 있어서 정보를 다시 남깁니다.
            PlayerPrefs.SetInt(BUY_STRING_, 1);
            BaseSingleton<ETCInfoManager>.Instance.SetRemoveAdd();

            BaseSingleton<PlayerManager>.Instance.AddCurGold(20000);

            #region 레브모 관련 수정
            if (RevMobMgr.revmob != null)
            {
                RevMobMgr.revmob.HideBanner();
            }
            #endregion
        }
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase ) {
		Debug.Log( string.Format( "consumePurchaseSucceededEvent : {0}", purchase ) );
	}
	
	
	void consumePurchaseFailedEvent( string error ) {
		Debug.Log( string.Format( "consumePurchaseFailedEvent : {0}", error ) );
	}

    #region INIT IN APP
    // 인앱 초기화
    public void InitInApp() {
		// Needs StoreKey_ from Init; the plugin answers through billingSupportedEvent or
		// billingNotSupportedEvent.
		GoogleIAB.init( StoreKey_ );
	}
	
	/// <summary>
	/// Clears the key, so Init must run again before another InitInApp.
	/// </summary>
	public void FinishInApp() {
		FinishPrepareBuy_ = false;
		StoreKey_ = string.Empty;
		
		GoogleIAB.unbindService();
	}

    #endregion

    #region BUY INFO		
	public void Req_Skus_Inventory() {
		GoogleIAB.queryInventory( ItemArray_ );
	}
	
	/// <summary>
	/// A null item does nothing; a null payload uses the overload without a developer payload.
	/// </summary>
	public void Req_Purchse_Item( string item, string szPayload ) {
		if( item != null )
		{
			if( szPayload != null )
			{
				GoogleIAB.purchaseProduct( item, szPayload );
			}
			else
			{
				GoogleIAB.purchaseProduct( item );
			}
		}
	}
    #endregion

    #region CONSUME ITEM
    public void Req_Consume_Item(string item) {
		GoogleIAB.consumeProduct( item );
	}
    #endregion

    #region BUY
    /// <summary>
    /// PlayerPrefs key set to 1 once ad removal is granted through a purchase; purchaseFailedEvent
    /// reads it to avoid granting twice.
    /// </summary>
    public static string			BUY_STRING_ = "A_BUY_ADDREMOVE5";
    void _OnCompletedVerifyReceipt( string ResultText, string payload, string signed_data, string signature ) {
	}
	
	public void SucceedBuy( string itemkey ) {
	}
	
	public void TryBuyFailed() {
	}
	
	#region REMOVE ADD
	/// <summary>
	/// Buys the index-1 product with no payload; the result arrives in purchaseSucceededEvent or
	/// purchaseFailedEvent.
	/// </summary>
	public void TryBuyRemoveAdd() {
		Debug.Log("public void TryBuyRemoveAdd()");
		Req_Purchse_Item( ItemArray_[ 1 ], null );
	}
	#endregion    
	#endregion
}
