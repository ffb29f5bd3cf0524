/*
 * Holds the appearance settings for one cutscene model: asset names, feature indices, three
 * attachments each with a position and outline flag, and a few numeric values. Both constructors
 * assign through private properties. Every property setter passes its value to an SC.From method
 * and keeps only the returned string in the matching ...Encode field. Each getter hands that
 * string to the SC.To method of the same type. The public get methods just read those properties.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CutsceneModel {

	/// <summary>
	/// Each ...Encode field holds only the string returned by SC.FromString, SC.FromInt,
	/// SC.FromFloat or SC.FromBool for its property. None of them is read or written except through
	/// the property of the same name.
	/// </summary>
	private string cutsceneModelRefIdEncode;
	private string atlasSetEncode;
	private string matPrefixEncode;
	private string eyeIndexEncode;
	private string mouthIndexEncode;
	private string faceHairIndexEncode;
	private string armTextureEncode;
	private string legTextureEncode;
	private string bodyTextureEncode;
	private string faceAttachEncode;
	/// <summary>
	/// The three attachment positions are plain Vector3 fields and are not passed through SC like
	/// the other values, so they are stored and read directly.
	/// </summary>
	private Vector3 faceAttachPos;
	private string faceAttachOutlineEncode;
	private string headAttachEncode;
	private Vector3 headAttachPos;
	private string headAttachOutlineEncode;
	private string bodyAttachEncode;
	private Vector3 bodyAttachPos;
	private string bodyAttachOutlineEncode;
	private string folderNameEncode;
	private string heightBSEncode;
	private string weightBSEncode;
	private string idleVarEncode;

	//--------

	public CutsceneModel(){
		// The defaults leave every name empty and every index and height or weight value at zero.
		// They also turn all three outlines on and set idleVar to 1, so a blank model still
		// reports outlines as on and idle variant 1.
		this.cutsceneModelRefId = string.Empty;
		this.atlasSet = string.Empty; 
		this.matPrefix = string.Empty; 
		this.eyeIndex = 0; 
		this.mouthIndex = 0; 
		this.faceHairIndex = 0; 
		this.armTexture = string.Empty;
		this.legTexture = string.Empty;
		this.bodyTexture = string.Empty; 
		this.faceAttach = string.Empty;
		// new Vector3() gives (0, 0, 0), and the same holds for the head and body positions below.
		this.faceAttachPos = new Vector3();
		this.faceAttachOutline = true;
		this.headAttach = string.Empty; 
		this.headAttachPos = new Vector3();
		this.headAttachOutline = true;
		this.bodyAttach = string.Empty; 
		this.bodyAttachPos = new Vector3();
		this.bodyAttachOutline = true;
		this.folderName = string.Empty;
		this.heightBS = 0f;
		this.weightBS = 0f;
		this.idleVar = 1;
	}

	/// <summary>
	/// Takes every value in one call, in the same order as the fields. Each argument goes through
	/// its property setter, so strings, ints, floats and bools are stored in their SC form. The
	/// three Vector3 positions are copied as given, since Vector3 is a struct.
	/// </summary>
	public CutsceneModel(string aRefId, string aAtlasSet, string aMatPrefix, int aEye, int aMouth, int aFaceHair,
		string aArm, string aLeg, string aBody, string aFaceAttach, Vector3 aFaceAttachPos, bool aFaceAttachOutline, string aHeadAttach, 
		Vector3 aHeadAttachPos, bool aHeadAttachOutline, string aBodyAttach, Vector3 aBodyAttachPos, bool aBodyAttachOutline, 
		string aFolderName, float aHeight, float aWeight, int aIdleVar){
		this.cutsceneModelRefId = aRefId;
		this.atlasSet = aAtlasSet; 
		this.matPrefix = aMatPrefix; 
		this.eyeIndex = aEye; 
		this.mouthIndex = aMouth; 
		this.faceHairIndex = aFaceHair; 
		this.armTexture = aArm;
		this.legTexture = aLeg;
		this.bodyTexture = aBody; 
		this.faceAttach = aFaceAttach;
		this.faceAttachPos = aFaceAttachPos;
		this.faceAttachOutline = aFaceAttachOutline;
		this.headAttach = aHeadAttach; 
		this.headAttachPos = aHeadAttachPos;
		this.headAttachOutline = aHeadAttachOutline;
		this.bodyAttach = aBodyAttach; 
		this.bodyAttachPos = aBodyAttachPos;
		this.bodyAttachOutline = aBodyAttachOutline;
		this.folderName = aFolderName;
		this.heightBS = aHeight;
		this.weightBS = aWeight;
		this.idleVar = aIdleVar;
	}

	//--------

	private string cutsceneModelRefId {
		// Each read calls SC.ToString on the stored string and each write replaces it with the
		// result of SC.FromString. Nothing is cached, so every getter below repeats the SC call.
		get { return SC.ToString (this.cutsceneModelRefIdEncode); }
		set { this.cutsceneModelRefIdEncode = SC.FromString (value); }
	}

	private string atlasSet {
		get { return SC.ToString (this.atlasSetEncode); }
		set { this.atlasSetEncode = SC.FromString (value); }
	}

	private string matPrefix {
		get { return SC.ToString (this.matPrefixEncode); }
		set { this.matPrefixEncode = SC.FromString (value); }
	}

	/// <summary>
	/// The integer properties pair SC.ToInt with SC.FromInt in the same way. No range check is
	/// made, so any int given to the constructor, including a negative index, is stored as is.
	/// </summary>
	private int eyeIndex {
		get { return SC.ToInt (this.eyeIndexEncode); }
		set { this.eyeIndexEncode = SC.FromInt (value); }
	}

	private int mouthIndex {
		get { return SC.ToInt (this.mouthIndexEncode); }
		set { this.mouthIndexEncode = SC.FromInt (value); }
	}

	private int faceHairIndex {
		get { return SC.ToInt (this.faceHairIndexEncode); }
		set { this.faceHairIndexEncode = SC.FromInt (value); }
	}

	private string armTexture {
		get { return SC.ToString (this.armTextureEncode); }
		set { this.armTextureEncode = SC.FromString (value); }
	}

	private string legTexture {
		get { return SC.ToString (this.legTextureEncode); }
		set { this.legTextureEncode = SC.FromString (value); }
	}

	private string bodyTexture {
		get { return SC.ToString (this.bodyTextureEncode); }
		set { this.bodyTextureEncode = SC.FromString (value); }
	}

	private string faceAttach {
		get { return SC.ToString (this.faceAttachEncode); }
		set { this.faceAttachEncode = SC.FromString (value); }
	}

	/// <summary>
	/// The outline flags round-trip through SC.FromBool and SC.ToBool, following the same pattern
	/// as the string and int properties.
	/// </summary>
	private bool faceAttachOutline {
		get { return SC.ToBool (this.faceAttachOutlineEncode); }
		set { this.faceAttachOutlineEncode = SC.FromBool (value); }
	}

	private string headAttach {
		get { return SC.ToString (this.headAttachEncode); }
		set { this.headAttachEncode = SC.FromString (value); }
	}

	private bool headAttachOutline {
		get { return SC.ToBool (this.headAttachOutlineEncode); }
		set { this.headAttachOutlineEncode = SC.FromBool (value); }
	}

	private string bodyAttach {
		get { return SC.ToString (this.bodyAttachEncode); }
		set { this.bodyAttachEncode = SC.FromString (value); }
	}

	private bool bodyAttachOutline {
		get { return SC.ToBool (this.bodyAttachOutlineEncode); }
		set { this.bodyAttachOutlineEncode = SC.FromBool (value); }
	}

	private string folderName {
		get { return SC.ToString (this.folderNameEncode); }
		set { this.folderNameEncode = SC.FromString (value); }
	}

	/// <summary>
	/// heightBS and weightBS are floats passed through SC.FromFloat and SC.ToFloat. The constructor
	/// fills them from aHeight and aWeight.
	/// </summary>
	private float heightBS {
		get { return SC.ToFloat (this.heightBSEncode); }
		set { this.heightBSEncode = SC.FromFloat (value); }
	}

	private float weightBS {
		get { return SC.ToFloat (this.weightBSEncode); }
		set { this.weightBSEncode = SC.FromFloat (value); }
	}

	private int idleVar {
		get { return SC.ToInt (this.idleVarEncode); }
		set { this.idleVarEncode = SC.FromInt (value); }
	}

	//--------

	public string getCutsceneModelRefId(){
		// The class has only getters and no public setters, so a CutsceneModel cannot be changed
		// after it is built.
		return this.cutsceneModelRefId;
	}

	public string getAtlasSet(){
		return this.atlasSet;
	}

	public string getMatPrefix(){
		return this.matPrefix;
	}

	public int getEyeIndex(){
		return this.eyeIndex;
	}

	public int getMouthIndex(){
		return this.mouthIndex;
	}

	public int getFaceHairIndex(){
		return this.faceHairIndex;
	}

	public string getArmTexture(){
		return this.armTexture;
	}

	public string getLegTexture(){
		return this.legTexture;
	}

	public string getBodyTexture(){
		return this.bodyTexture;
	}

	public string getFaceAttach(){
		return this.faceAttach;
	}

	/// <summary>
	/// Returns a copy of the stored position because Vector3 is a struct, so changing the result
	/// does not move the stored attachment.
	/// </summary>
	public Vector3 getFaceAttachPos(){
		return this.faceAttachPos;
	}

	public bool getFaceAttachOutline(){
		return this.faceAttachOutline;
	}

	public string getHeadAttach(){
		return this.headAttach;
	}

	public Vector3 getHeadAttachPos(){
		return this.headAttachPos;
	}

	public bool getHeadAttachOutline(){
		return this.headAttachOutline;
	}

	public string getBodyAttach(){
		return this.bodyAttach;
	}

	public Vector3 getBodyAttachPos(){
		return this.bodyAttachPos;
	}

	public bool getBodyAttachOutline(){
		return this.bodyAttachOutline;
	}

	public string getFolderName(){
		return this.folderName;
	}

	public float getHeightBS(){
		return this.heightBS;
	}

	public float getWeightBS(){
		return this.weightBS;
	}

	public int getIdleVar(){
		return this.idleVar;
	}


}
