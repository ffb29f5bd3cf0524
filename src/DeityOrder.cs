/*
 * Tracks one order a deity has placed: a map of order details, base favor and penalty, required
 * and submitted counts, and two deadlines, one in turns and one in time units. The time deadline
 * can be stretched by a timeBonus set at creation and a barTimeBonus added later, and
 * barFailChance feeds a random success roll. Callers advance the order with passTurnOnOrder or
 * passTimeOnOrder; a false result means the deadline has been reached. Success is checked with
 * checkIsComplete. All state except orderList is kept as SC-produced strings behind private
 * properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DeityOrder {

	private string deityOrderIdEncode;
	/// <summary>
	/// orderList is the only field not stored through SC. It maps an order detail type to its raw
	/// string value.
	/// </summary>
	private Dictionary<string, string> orderList;
	private string orderBaseFavorEncode;
	private string orderPenaltyEncode;
	private string finalFavorEncode;
	private string reqCountEncode;
	private string submitCountEncode;
	private string turnLimitEncode;
	private string turnsElapsedEncode;
	private string timeLimitEncode;
	private string timeElapsedEncode;
	private string barTimeBonusEncode;
	private string timeBonusEncode;
	private string barFailChanceEncode;

	//--------

	public DeityOrder(){
		// An empty deityOrderId marks an order as absent, and DeityV3.checkHasOrder relies on
		// this, so this constructor yields the no-order placeholder.
		this.deityOrderId = string.Empty;
		this.orderList = new Dictionary<string, string>();
		this.orderBaseFavor = 0;
		this.orderPenalty = 0;
		this.finalFavor = 0;
		this.reqCount = 0;
		this.submitCount = 0;
		this.turnLimit = 0;
		this.turnsElapsed = 0;
		this.timeLimit = 0;
		this.timeElapsed = 0;
		this.timeBonus = 0;
		this.barTimeBonus = 0;
		this.barFailChance = 0;
	}

	public DeityOrder(string aId, Dictionary<string, string> aList, int aFavor, int aPenalty, int aCount, int aTurns, int aTime, int aTimeBonus){
		this.deityOrderId = aId;
		// The dictionary is stored by reference, not copied, so later changes the caller makes to
		// aList show up in getOrderString and getOrderInt.
		this.orderList = aList;
		this.orderBaseFavor = aFavor;
		this.orderPenalty = aPenalty;
		// Progress counters and the bar values always start at zero. Only the limits, favor,
		// penalty and timeBonus come from the arguments.
		this.finalFavor = 0;
		this.reqCount = aCount;
		this.submitCount = 0;
		this.turnLimit = aTurns;
		this.turnsElapsed = 0;
		this.timeLimit = aTime;
		this.timeElapsed = 0;
		this.timeBonus = aTimeBonus;
		this.barTimeBonus = 0;
		this.barFailChance = 0;
	}

	//--------

	private string deityOrderId {
		get { return SC.ToString (this.deityOrderIdEncode); }
		set { this.deityOrderIdEncode = SC.FromString (value); }
	}

	private int orderBaseFavor {
		get { return SC.ToInt (this.orderBaseFavorEncode); }
		set { this.orderBaseFavorEncode = SC.FromInt (value); }
	}

	private int orderPenalty {
		get { return SC.ToInt (this.orderPenaltyEncode); }
		set { this.orderPenaltyEncode = SC.FromInt (value); }
	}

	private int finalFavor {
		get { return SC.ToInt (this.finalFavorEncode); }
		set { this.finalFavorEncode = SC.FromInt (value); }
	}

	private int reqCount {
		get { return SC.ToInt (this.reqCountEncode); }
		set { this.reqCountEncode = SC.FromInt (value); }
	}

	private int submitCount {
		get { return SC.ToInt (this.submitCountEncode); }
		set { this.submitCountEncode = SC.FromInt (value); }
	}

	private int turnLimit {
		get { return SC.ToInt (this.turnLimitEncode); }
		set { this.turnLimitEncode = SC.FromInt (value); }
	}

	private int turnsElapsed {
		get { return SC.ToInt (this.turnsElapsedEncode); }
		set { this.turnsElapsedEncode = SC.FromInt (value); }
	}

	private int timeLimit {
		get { return SC.ToInt (this.timeLimitEncode); }
		set { this.timeLimitEncode = SC.FromInt (value); }
	}

	private int timeElapsed {
		get { return SC.ToInt (this.timeElapsedEncode); }
		set { this.timeElapsedEncode = SC.FromInt (value); }
	}

	private int barTimeBonus {
		get { return SC.ToInt (this.barTimeBonusEncode); }
		set { this.barTimeBonusEncode = SC.FromInt (value); }
	}

	private int timeBonus {
		get { return SC.ToInt (this.timeBonusEncode); }
		set { this.timeBonusEncode = SC.FromInt (value); }
	}

	private int barFailChance {
		get { return SC.ToInt (this.barFailChanceEncode); }
		set { this.barFailChanceEncode = SC.FromInt (value); }
	}

	//--------

	public string getDeityOrderId(){
		return this.deityOrderId;
	}

	public Dictionary<string, string> getOrderList(){
		return this.orderList;
	}

	public string getOrderString(string aType){
		// A missing key gives an empty string instead of throwing.
		if(this.orderList.ContainsKey(aType)){
			return this.orderList[aType];
		}

		return string.Empty;
	}

	public int getOrderInt(string aType){
		// A missing key returns -1. Values that are present are handed to CommonAPI.parseInt.
		if(this.orderList.ContainsKey(aType)){
			return CommonAPI.parseInt(this.orderList[aType]);
		}

		return -1;
	}

	public int getBaseFavor(){
		return this.orderBaseFavor;
	}

	public int getPenalty(){
		return this.orderPenalty;
	}

	public int getFinalFavor(){
		return this.finalFavor;
	}

	public void setFinalFavor(int aFavor){
		this.finalFavor = aFavor;
	}

	public void addFinalFavor(int aAdd){
		this.finalFavor += aAdd;
	}

	public int getReqCount(){
		return this.reqCount;
	}

	public int getSubmitCount(){
		return this.submitCount;
	}

	public void setSubmitCount(int aCount){
		this.submitCount = aCount;
	}

	public void addSubmitCount(int aAdd){
		this.submitCount += aAdd;
	}

	public bool checkIsComplete(){
		// The order is complete once submitCount reaches reqCount. With reqCount 0, a fresh order
		// counts as complete before anything is submitted.
		if(this.submitCount >= this.reqCount){
			return true;
		}

		return false;
	}

	public int getTurnLimit(){
		return this.turnLimit;
	}

	public int getTurnsElapsed(){
		return this.turnsElapsed;
	}

	public int getTurnsLeft() {
		return this.turnLimit - this.turnsElapsed;
	}

	public float getTurnsPatience(){
		// Gives the fraction of the turn limit still left. For example, limit 10 with 4 elapsed
		// gives 6 / 10 = 0.6. It goes negative once elapsed turns pass the limit.
		return (float)this.getTurnsLeft() / (float)this.getTurnLimit();
	}

	public bool passTurnOnOrder(int aAdd){
		// Returns false as soon as elapsed turns reach the limit. For example, limit 5 with 4
		// elapsed and aAdd 1 gives 5 >= 5, so it fails. A limit of 0 fails on the first call.
		this.turnsElapsed += aAdd;
		if(this.turnsElapsed >= this.turnLimit){
			return false;
		}

		return true;
	}

	public void setBarTimeBonus(int aBarTimeBonus) {
		this.barTimeBonus = aBarTimeBonus;
	}

	public void addBarTimeBonus(float mult) {
		// The bonus is a share of the base timeLimit only, not of timeBonus, floored to whole
		// units. timeLimit 60 with mult 0.25 adds 15, and with mult 0.1 adds 6. Repeated calls add
		// up.
		this.barTimeBonus += Mathf.FloorToInt(this.timeLimit * mult);
	}

	public int getBarTimeBonus() {
		return this.barTimeBonus;
	}

	public int getTimeLimit(){
		// The reported limit includes timeBonus but not barTimeBonus, which only getTimeLeft and
		// passTimeOnOrder count.
		return this.timeLimit + this.timeBonus;
	}

	public int getTimeElapsed(){
		return this.timeElapsed;
	}

	public int getTimeBonus() {
		return this.timeBonus;
	}

	public int getTimeLeft() {
		// Example: timeLimit 60, timeBonus 10, barTimeBonus 5 and 20 elapsed leaves 60 + 10 + 5 -
		// 20 = 55.
		return this.timeLimit + this.timeBonus + this.barTimeBonus - this.timeElapsed;
	}

	public float getTimePatience(){
		// The numerator includes barTimeBonus and the denominator does not, so the result can
		// exceed 1. For example, limit 60, no timeBonus, barTimeBonus 12 and nothing elapsed gives
		// 72 / 60 = 1.2.
		return (float)this.getTimeLeft() / (float)this.getTimeLimit();
	}

	public bool passTimeOnOrder(int aAdd){
		this.timeElapsed += aAdd;

		// Subtracting barTimeBonus from elapsed time makes this fail exactly when getTimeLeft
		// reaches zero or below. For example, limit 60, timeBonus 10, barTimeBonus 5 and 75
		// elapsed gives 70 >= 70, so it returns false.
		if( (this.timeElapsed-this.barTimeBonus) >= this.getTimeLimit() ){
			return false;
		}

		return true;
	}

	public void setTimeElapsed(int aTime){
		this.timeElapsed = aTime;
	}

	public bool isBarSuccess() {
		// Range(0, 100) with ints returns 0 to 99. The roll is drawn before the checks, so it is
		// taken even when the chance is 0 or 100.
		int rand = UnityEngine.Random.Range(0, 100);

		if(this.barFailChance == 100) {
			return false;
		}else if(this.barFailChance == 0) {
			return true;
		}else if(rand < this.barFailChance){
			return false;
		}

		return true;
	}

	public void setBarFailChance(int aChance) {
		// This setter does not clamp, unlike addBarFailChance. Any value above 100 still always
		// fails, because the roll never reaches it.
		this.barFailChance = aChance;
	}

	public void addBarFailChance(int aChance) {
		this.barFailChance += aChance;
		// The value is capped at 100 so the exact-100 branch in isBarSuccess applies. There is no
		// lower bound, so a negative aChance can drive it below zero.
		if(this.barFailChance > 100) {
			this.barFailChance = 100;
		}
	}

	public int getBarFailChance() {
		return this.barFailChance;
	}

}
