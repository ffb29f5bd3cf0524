/*
 * Represents one deity during play: its identity and pantheon, experience, completed and failed
 * order counts, the order it holds, and two cooldowns before it may take a new order. The current
 * DeityOrder advances through passTurnOnOrder or passTimeOnOrder, which end it as failed when its
 * deadline passes. finishOrder and clearCurrentOrder replace it with a blank DeityOrder, which
 * checkHasOrder treats as no order. Name, description and comment lines come from the assigned
 * DeityTier. Most values sit in SC-backed ...Encode strings; the order, tier, patience level and
 * animation handle are plain fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DeityV3 {

	private string deityRefIdEncode;
	private string pantheonRefIdEncode;
	private string deityIndexEncode;
	private string deityNameEncode;
	private string deityDescEncode;
	private string deityStartLevelEncode;
	private string deityLevelSetIdEncode;
	private string orderCooldownEncode;	//number of turn
	private string orderCooldownTimeEncode;	//number of seconds
	private DeityOrder deityOrder;
	private string completedOrderCountEncode;
	private string failedOrderCountEncode;
	private string expEncode;
	private DeityTier deityTier;
	private string prevOrderRefIdEncode;
	/// <summary>
	/// setOrder fills this from the scene each time an order is assigned.
	/// </summary>
	private AudioController audioController;


	/// <summary>
	/// A plain int, not stored through SC. setOrder resets it to 0, and otherwise only
	/// SetPatienceLevel changes it.
	/// </summary>
	private int patienceLevel;

	//---------

	private Coroutine currAnimExp;

	//---------

	public DeityV3(){
		this.deityRefId = string.Empty;
		this.pantheonRefId = string.Empty;
		this.deityIndex = 0;
		this.deityName = string.Empty;
		this.deityDesc = string.Empty;
		this.deityStartLevel = 0;
		this.deityLevelSetId = string.Empty;
		this.orderCooldown = 0;
		this.orderCooldownTime = 0;
		this.deityOrder = new DeityOrder();
		this.completedOrderCount = 0;
		this.failedOrderCount = 0;
		this.exp = 0;
		// The default tier is blank, so getName and getDesc return empty strings until
		// setDeityTier supplies a tier.
		this.deityTier = new DeityTier();
		this.prevOrderRefId = string.Empty;

		this.patienceLevel = 0;

		//---------

		this.currAnimExp = null;
	}

	public DeityV3(string aRefId, string aPantheonRefId, int aIndex, string aName, string aDesc, int aStartLevel, 
		string aLevelSetId, int aExp, DeityTier aTier){
		this.deityRefId = aRefId;
		this.pantheonRefId = aPantheonRefId;
		this.deityIndex = aIndex;
		this.deityName = aName;
		this.deityDesc = aDesc;
		this.deityStartLevel = aStartLevel;
		this.deityLevelSetId = aLevelSetId;
		this.orderCooldown = 0;
		this.orderCooldownTime = 0;
		// Even with data supplied, a deity starts with no order and both cooldowns at zero.
		// checkDeityCooldown and checkDeityCooldownTime therefore report it ready at once.
		this.deityOrder = new DeityOrder();
		this.completedOrderCount = 0;
		this.failedOrderCount = 0;
		this.exp = aExp;
		// aTier is stored as given, and all the name, description and comment getters read from
		// it.
		this.deityTier = aTier;
		this.prevOrderRefId = string.Empty;

		this.patienceLevel = 0;

		//---------

		this.currAnimExp = null;
	}

	//--------

	private string deityRefId {
		get { return SC.ToString (this.deityRefIdEncode); }
		set { this.deityRefIdEncode = SC.FromString (value); }
	}

	private string pantheonRefId {
		get { return SC.ToString (this.pantheonRefIdEncode); }
		set { this.pantheonRefIdEncode = SC.FromString (value); }
	}

	private int deityIndex {
		get { return SC.ToInt (this.deityIndexEncode); }
		set { this.deityIndexEncode = SC.FromInt (value); }
	}

	private string deityName {
		get { return SC.ToString (this.deityNameEncode); }
		set { this.deityNameEncode = SC.FromString (value); }
	}

	private string deityDesc {
		get { return SC.ToString (this.deityDescEncode); }
		set { this.deityDescEncode = SC.FromString (value); }
	}

	private int deityStartLevel {
		get { return SC.ToInt (this.deityStartLevelEncode); }
		set { this.deityStartLevelEncode = SC.FromInt (value); }
	}

	private string deityLevelSetId {
		get { return SC.ToString (this.deityLevelSetIdEncode); }
		set { this.deityLevelSetIdEncode = SC.FromString (value); }
	}

	private int orderCooldown {
		get { return SC.ToInt (this.orderCooldownEncode); }
		set { this.orderCooldownEncode = SC.FromInt (value); }
	}

	private int orderCooldownTime {
		get { return SC.ToInt (this.orderCooldownTimeEncode); }
		set { this.orderCooldownTimeEncode = SC.FromInt (value); }
	}

	private int completedOrderCount {
		get { return SC.ToInt (this.completedOrderCountEncode); }
		set { this.completedOrderCountEncode = SC.FromInt (value); }
	}

	private int failedOrderCount {
		get { return SC.ToInt (this.failedOrderCountEncode); }
		set { this.failedOrderCountEncode = SC.FromInt (value); }
	}

	private int exp {
		get { return SC.ToInt (this.expEncode); }
		set { this.expEncode = SC.FromInt (value); }
	}

	private string prevOrderRefId {
		get { return SC.ToString (this.prevOrderRefIdEncode); }
		set { this.prevOrderRefIdEncode = SC.FromString (value); }
	}

	//--------

	public string getRefId(){
		return this.deityRefId;
	}

	public string getPantheonRefId(){
		return this.pantheonRefId;
	}

	//index of this god in the god roster
	public int getDeityIndex(){
		return this.deityIndex;
	}

	//--------

	public string getName(){
		// Reads the tier's name rather than this object's deityName property, so replacing the
		// tier with setDeityTier changes what is returned.
		return this.deityTier.getDeityName();
	}

	public string getDesc(){
		return this.deityTier.getDeityDesc();
	}

	public List<string> getOrderPassComment(){
		return this.deityTier.getOrderPassComment();
	}

	public List<string> getOrderFailComment(){
		return this.deityTier.getOrderFailComment();
	}

	public List<string> getDrunkComment(){
		return this.deityTier.getDrunkComment();
	}

	//--------

	public int getDeityStartLevel(){
		return this.deityStartLevel;
	}

	//--------

	public string getDeityLevelSetId(){
		return this.deityLevelSetId;
	}

	//--------

	public int getCompletedOrderCount(){
		return this.completedOrderCount;
	}

	public void setCompletedOrderCount(int aCount){
		this.completedOrderCount = aCount;
	}

	public int getFailedOrderCount(){
		return this.failedOrderCount;
	}

	public void setFailedOrderCount(int aCount){
		this.failedOrderCount = aCount;
	}

	//--------

	public bool checkHasOrder(){
		// A blank DeityOrder has an empty id, so a deity has an order exactly when the id is
		// non-empty. The string comparison is by value.
		if(this.deityOrder.getDeityOrderId() != string.Empty){
			return true;
		}

		return false;
	}

	//returns 1-based completed + failed + 1
	//for player view
	public string getNextOrderIndex(){
		// Example: 2 completed and 1 failed gives "4".
		return (this.completedOrderCount + this.failedOrderCount + 1)+ "";
	}

	//--------

	//return this god's order
	public DeityOrder getOrder(){
		return this.deityOrder;
	}

	public void setOrder(DeityOrder aOrder){
		// Looks up a scene object named AudioController and its AudioController component on every
		// call, so one must exist before an order is set. The sound plays before the order is
		// stored.
		this.audioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
		this.audioController.playGodNewRequestAudio();

		this.deityOrder = aOrder;
		// A new order resets patience to zero.
		this.patienceLevel = 0;
	}

	public bool passTurnOnOrder(int aTurns){
		// With no current order, this returns true and changes nothing. Otherwise an expired order
		// is closed as failed through finishOrder, which also increments failedOrderCount.
		if(this.checkHasOrder()){
			bool success = this.deityOrder.passTurnOnOrder(aTurns);
			if(!success){
				this.finishOrder(false);
				return false;
			}
		}

		return true;
	}

	public bool passTimeOnOrder(int aTime){
		// Follows the same flow for time deadlines through DeityOrder.passTimeOnOrder, so
		// barTimeBonus is counted.
		if(this.checkHasOrder()){
			bool success = this.deityOrder.passTimeOnOrder(aTime);
			if(!success){
				this.finishOrder(false);
				return false;
			}
		}

		return true;
	}

	public void finishOrder(bool isCompleted){
		// The order is swapped for a blank one before counting, so checkHasOrder is false
		// afterwards whatever the outcome.
		this.deityOrder = new DeityOrder();

		if(isCompleted){
			this.completedOrderCount++;
		}else{
			this.failedOrderCount++;
		}

		// For the deity whose reference id is "705", completedOrderCount is set back to 0 after
		// every finished order. For that deity, getNextOrderIndex then counts only failures.
		if(this.deityRefId == "705"){
			this.completedOrderCount = 0;
		}
	}

	public void clearCurrentOrder(){
		// Drops the current order without touching either outcome count.
		this.deityOrder = new DeityOrder();
	}

	//--------

	//cooldown in turns
	public int getOrderCooldown(){
		return this.orderCooldown;
	}

	public void setOrderCooldown(int aCooldown){
		// The value is stored one higher than given. setOrderCooldown(3) stores 4, so four
		// passTurnOnDeityCooldown(1) calls are needed before it reports done.
		this.orderCooldown = aCooldown+1;
	}

	public bool checkDeityCooldown(){
		if(this.orderCooldown <= 0){
			return true;
		}

		return false;
	}

	public bool passTurnOnDeityCooldown(int aTurns){
		this.orderCooldown -= aTurns;
		// Clamps at zero and reports done. Once the cooldown is at zero, every further call also
		// returns true.
		if(this.orderCooldown <= 0){
			this.orderCooldown = 0;
			return true;
		}

		return false;
	}

	//cooldown in seconds
	public int getOrderCooldownTime(){
		return this.orderCooldownTime;
	}

	public void setOrderCooldownTime(int aCooldownTime){
		// Uses the same +1 offset as the turn cooldown, so 10 is stored as 11.
		this.orderCooldownTime = aCooldownTime+1;
	}

	public bool checkDeityCooldownTime(){
		if(this.orderCooldownTime <= 0){
			return true;
		}

		return false;
	}

	public bool passTimeOnDeityCooldown(int aTime){
		this.orderCooldownTime -= aTime;
		if(this.orderCooldownTime <= 0){
			this.orderCooldownTime = 0;
			return true;
		}

		return false;
	}

	//--------

	public void clearExp(){
		this.exp = 0;
	}

	public int getExp(){
		return this.exp;
	}

	//--------

	public void addExp(int aValue){
		this.exp += aValue;
	}

	public int addExpFromFavor(int aFavor){
		// Raising to the power 1 leaves the favor as it is, so this adds favor + 1. Favor 5 adds
		// 6, favor 0 adds 1 and favor -3 adds -2.
		int addExp = Mathf.RoundToInt(1f + Mathf.Pow(aFavor*1f, 1f));
		this.exp += addExp;
		// Returns the amount added, not the new total.
		return addExp;
	}

	//--------

	public DeityTier getDeityTier(){
		return this.deityTier;
	}

	public void setDeityTier(DeityTier aTier){
		this.deityTier = aTier;
	}

	//--------

	public string getPrevOrderRefId(){
		return this.prevOrderRefId;
	}

	public void setPrevOrderRefId(string aPrev){
		this.prevOrderRefId = aPrev;
	}

	//-------------

	public int GetPatienceLevel(){
		return this.patienceLevel;
	}

	public void SetPatienceLevel(int value){
		this.patienceLevel = value;
	}

	//-------------

	public bool CheckAnimExpPlaying(){
		// True whenever a handle is stored. The handle is not cleared here when the coroutine
		// finishes, so this stays true until SetCurrAnimExp(null) is called.
		return this.currAnimExp != null;
	}

	public void SetCurrAnimExp(Coroutine value){
		this.currAnimExp = value;
	}

	public Coroutine GetCurrAnimExp(){
		return this.currAnimExp;
	}

}
