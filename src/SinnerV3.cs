/*
 * Holds one sinner's identity, personality stats (malice, pride, greed, apathy), body stats, dirt
 * level, crimes and face parts. It also derives sin multipliers and a short crime text from the
 * crime list. Each scalar value lives only in a private string field that is written through
 * SC.From* and read back through SC.To* in a matching private property, and the public getters and
 * setters reach those fields only through the properties. The full constructor stores the crime
 * list and then calls makeAttrLists, which fills four tag-to-multiplier dictionaries that
 * getSinMultList and getSinMult read; the parameterless constructor leaves them empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SinnerV3
{

	// ================= MEMBERS =================

	private string	sinnerIdEncode;
	private string	sinnerRefIdEncode;
	private string	sinnerNameEncode;
	private string	sinnerDescEncode;
	private string	maliceEncode;
	private string	prideEncode;
	private string	greedEncode;
	private string	apathyEncode;
	private string	weightEncode;
	private string	heightEncode;
	private string	ageEncode;
	private string	dirtEncode;
	/// <summary>
	/// Crimes attributed to this sinner. The full constructor keeps the caller's list object, so
	/// later changes to it show through getCrimeList but are not reflected in the multiplier
	/// dictionaries, which are built only in that constructor.
	/// </summary>
	private List<Crime> sinnerCrimeList;
	/// <summary>
	/// Per-tag sin multipliers from action types, summed over all crimes; targetAttrList and
	/// motiveAttrList hold the same for target and motive types.
	/// </summary>
	private Dictionary<string,float> actionAttrList;
	private Dictionary<string,float> targetAttrList;
	private Dictionary<string,float> motiveAttrList;
	/// <summary>
	/// Per-tag total across the three category dictionaries: a tag listed under both an action and
	/// a target gets both contributions added here.
	/// </summary>
	private Dictionary<string,float> allAttrList;
	private string stationIdEncode;
	private Hair hair;
	private string genderEncode;
	private string eyeIndexEncode;
	private string mouthIndexEncode;
	private string faceHairIndexEncode;

	// ================= FUNCTIONS =================

	// Declaration
	public SinnerV3()
	{
		sinnerId = string.Empty;
		storySinnerRefId = string.Empty;
		sinnerName = string.Empty;
		sinnerDesc = string.Empty;
		malice = 0;
		pride = 0;
		greed = 0;
		apathy = 0;
		weight = 0;
		height = 0;
		age = 0;
		dirt = 0f;
		sinnerCrimeList = new List<Crime>();
		actionAttrList = new Dictionary<string, float>();
		targetAttrList = new Dictionary<string, float>();
		motiveAttrList = new Dictionary<string, float>();
		allAttrList = new Dictionary<string, float>();
		stationId = string.Empty;
		hair = new Hair();
		gender = string.Empty;
		eyeIndex = 0;
		mouthIndex = 0;
		faceHairIndex = 0;
	}
	
	/// <summary>
	/// Unlike the parameterless constructor, this one builds the multiplier dictionaries. It
	/// therefore needs a non-null crime list in which every crime returns an action, target,
	/// adjective and motive. The story ref id starts empty and is set later through
	/// setStorySinnerRefId.
	/// </summary>
	public SinnerV3(string aId, string aName, string aDesc, string aGender, int aMalice, int aPride, int aGreed, int aApathy, int aWeight, int aHeight, int aAge, float aDirt, List<Crime> aCrimeList)
	{
		sinnerId = aId;
		storySinnerRefId = string.Empty;
		sinnerName = aName;
		sinnerDesc = aDesc;
		malice = aMalice;
		pride = aPride;
		greed = aGreed;
		apathy = aApathy;
		weight = aWeight;
		height = aHeight;
		age = aAge;
		dirt = aDirt;
		sinnerCrimeList = aCrimeList;
		stationId = string.Empty;
		hair = new Hair();
		gender = aGender;
		eyeIndex = 0;
		mouthIndex = 0;
		faceHairIndex = 0;
		makeAttrLists();
	}

	// Properties
	private string sinnerId 
	{
		get{return SC.ToString(sinnerIdEncode);}
		set{sinnerIdEncode = SC.FromString(value);}
	}

	private string storySinnerRefId{
		get{return SC.ToString(sinnerRefIdEncode);}
		set{sinnerRefIdEncode = SC.FromString(value);}
	}

	private string sinnerName 
	{
		get{return SC.ToString(sinnerNameEncode);}
		set{sinnerNameEncode = SC.FromString(value);}
	}
	
	private string sinnerDesc 
	{
		get{return SC.ToString(sinnerDescEncode);}
		set{sinnerDescEncode = SC.FromString(value);}
	}

	private int malice
	{
		get{return SC.ToInt(maliceEncode);}
		set{maliceEncode = SC.FromInt(value);}
	}
	
	private int pride
	{
		get{return SC.ToInt(prideEncode);}
		set{prideEncode = SC.FromInt(value);}
	}
	
	private int greed
	{
		get{return SC.ToInt(greedEncode);}
		set{greedEncode = SC.FromInt(value);}
	}
	
	private int apathy
	{
		get{return SC.ToInt(apathyEncode);}
		set{apathyEncode = SC.FromInt(value);}
	}

	private int weight
	{
		get{return SC.ToInt(weightEncode);}
		set{weightEncode = SC.FromInt(value);}
	}

	private int height
	{
		get{return SC.ToInt(heightEncode);}
		set{heightEncode = SC.FromInt(value);}
	}

	private int age
	{
		get{return SC.ToInt(ageEncode);}
		set{ageEncode = SC.FromInt(value);}
	}

	private float dirt 
	{
		get{return SC.ToFloat(dirtEncode);}
		set{dirtEncode = SC.FromFloat(value);}
	}

	private string stationId
	{
		get{return SC.ToString(stationIdEncode);}
		set{stationIdEncode = SC.FromString(value);}
	}

	private string gender
	{
		get{return SC.ToString(genderEncode);}
		set{genderEncode = SC.FromString(value);}
	}

	private int eyeIndex
	{
		get{return SC.ToInt(eyeIndexEncode);}
		set{eyeIndexEncode = SC.FromInt(value);}
	}

	private int mouthIndex
	{
		get{return SC.ToInt(mouthIndexEncode);}
		set{mouthIndexEncode = SC.FromInt(value);}
	}

	private int faceHairIndex
	{
		get{return SC.ToInt(faceHairIndexEncode);}
		set{faceHairIndexEncode = SC.FromInt(value);}
	}

	// Functions
	private void makeAttrLists()
	{
		// Fresh dictionaries on each call keep new sums from being added on top of earlier
		// results.
		actionAttrList = new Dictionary<string, float>();
		targetAttrList = new Dictionary<string, float>();
		motiveAttrList = new Dictionary<string, float>();
		allAttrList = new Dictionary<string, float>();
		
		// Grab Sin Mult Values
		foreach (Crime lCrime in sinnerCrimeList)
		{
			// Get Action
			GameAction lAction = lCrime.getAction();
			int lActionSev = lAction.getSeverity();
			// Get Target
			Target lTarget = lCrime.getTarget();
			int lTargetSev = lTarget.getSeverity();
			// Get Adjective
			Adjective lAdjective = lCrime.getAdjective();
			int lAdjSev = lAdjective.getSeverity();
			// Get Motive
			Motive lMotive = lCrime.getMotive();
			int lMotiveSev = lMotive.getSeverity();
			
			// Action Multipliers
			List<string> lActionList = lAction.getActionTypeList();
			foreach (string lAttr in lActionList)
			{
				// The action multiplier is action × adjective × target severity. A zero adjective
				// severity is dropped from the product instead of zeroing it. Example: severities
				// 3, 2, 4 give 24; with adjective 0 they give 3 × 4 = 12.
				float lSinMult = ((float)lActionSev) * ((float)lAdjSev) * ((float)lTargetSev);
				if (lAdjSev == 0)
				{
					lSinMult = ((float)lActionSev) * ((float)lTargetSev);
				}
				
				// Add to List
				if (actionAttrList.ContainsKey(lAttr))
				{
					// A tag repeated within a list or across crimes accumulates: two crimes each
					// adding 12 to the same tag leave 24.
					actionAttrList[lAttr] += lSinMult;
				}
				else
				{
					actionAttrList.Add(lAttr, lSinMult);
				}

				// Add To Master List
				if (allAttrList.ContainsKey(lAttr))
				{
					allAttrList[lAttr] += lSinMult;
				}
				else
				{
					allAttrList.Add(lAttr, lSinMult);
				}
			}

			// Target Multipliers
			List<string> lTargetList = lTarget.getTargetTypeList();
			foreach (string lAttr in lTargetList)
			{
				// The target multiplier leaves out action severity: it is adjective × target, or
				// target alone when adjective severity is 0. Adjective 2 and target 4 give 8;
				// adjective 0 gives 4.
				float lSinMult = ((float)lAdjSev) * ((float)lTargetSev);
				if (lAdjSev == 0)
				{
					lSinMult = (float)lTargetSev;
				}
				
				// Add to List
				if (targetAttrList.ContainsKey(lAttr))
				{
					targetAttrList[lAttr] += lSinMult;
				}
				else
				{
					targetAttrList.Add(lAttr, lSinMult);
				}

				// Add To Master List
				if (allAttrList.ContainsKey(lAttr))
				{
					allAttrList[lAttr] += lSinMult;
				}
				else
				{
					allAttrList.Add(lAttr, lSinMult);
				}
			}
			
			// Motive Multipliers
			List<string> lMotiveList = lMotive.getMotiveTypeList();
			foreach (string lAttr in lMotiveList)
			{
				// The motive multiplier is the motive severity cubed, independent of the other
				// parts: severity 2 gives 8, severity 3 gives 27.
				float lSinMult = ((float)lMotiveSev) * ((float)lMotiveSev) * ((float)lMotiveSev);
				
				// Add to List
				if (motiveAttrList.ContainsKey(lAttr))
				{
					motiveAttrList[lAttr] += lSinMult;
				}
				else
				{
					motiveAttrList.Add(lAttr, lSinMult);
				}

				// Add To Master List
				if (allAttrList.ContainsKey(lAttr))
				{
					allAttrList[lAttr] += lSinMult;
				}
				else
				{
					allAttrList.Add(lAttr, lSinMult);
				}
			}
		}
	}

	public string getId()
	{
		return sinnerId;
	}

	public string getStorySinnerRefId()
	{
		return storySinnerRefId;
	}

	public void setStorySinnerRefId(string aStorySinnerRefId)
	{
		storySinnerRefId = aStorySinnerRefId;
	}
	
	public string getName()
	{
		return sinnerName;
	}
	
	/// <summary>
	/// Builds text from the first crime only: action text, adjective text when present, target
	/// text, random punctuation and a newline, then sometimes a motive line. An empty crime list
	/// yields an empty string.
	/// </summary>
	public string getDesc()
	{
		if (sinnerCrimeList.Count > 0)
		{
			Crime lCrime = sinnerCrimeList[0];

			GameAction lAction = lCrime.getAction();
			Target lTarget = lCrime.getTarget();
			Adjective lAdj = lCrime.getAdjective();
			Motive lMotive = lCrime.getMotive();

			string lDesc = string.Empty;

			lDesc += lAction.getActiontext();
			lDesc += " ";

			// An adjective counts as present only when its ref id is non-empty; otherwise the
			// target follows the action after a single space.
			if (lAdj.getAdjectivetRefId() != string.Empty)
			{
				lDesc += lAdj.getAdjectiveText();
				lDesc += " ";
			}

			lDesc += lTarget.getTargetText();
			// Punctuation is drawn anew on each call, so repeated calls for the same sinner can
			// return different text.
			lDesc += getRandomizedPunctuation();
			lDesc += "\n";

			// 80% chance to show the motive
			if (CommonAPI.randomizeChance(0.8f, string.Empty))
				lDesc += lMotive.getMotiveText() + getRandomizedPunctuation();

			return lDesc;
		}
		return string.Empty;

	}

	private string getRandomizedPunctuation()
	{
		string lPunctuation = ".";
		// Unity's integer Random.Range excludes its upper bound, so it draws 0 to 3, each mapping
		// to one of the four cases with equal chance.
		switch(Random.Range(0,4))
		{
		case 0:
			lPunctuation = "!!!";
			break;
		case 1:
			lPunctuation = "!";
			break;
		case 2:
			lPunctuation = "?!";
			break;
		case 3:
			lPunctuation = "...";
			break;

		}

		return lPunctuation;
	}

	public string getGender()
	{
		return gender;
	}

	public int getMalice()
	{
		return malice;
	}
	
	public int getPride()
	{
		return pride;
	}
	
	public int getGreed()
	{
		return greed;
	}
	
	public int getApathy()
	{
		return apathy;
	}

	public int getWeight()
	{
		return weight;
	}

	public int getHeight()
	{
		return height;
	}

	public int getAge()
	{
		return age;
	}

	/// <summary>
	/// Bands are half-open: 100–164 LOW, 165–234 MEDIUM, 235–300 HIGH, and anything outside 100–300
	/// is NONE. Example: 165 gives MEDIUM, 301 gives NONE.
	/// </summary>
	public SecondaryStatLevel getWeightLevel()
	{
		if (weight >= 100 && weight < 165)
			return SecondaryStatLevel.LOW;
		
		else if (weight >= 165 && weight < 235)
			return SecondaryStatLevel.MEDIUM;
		
		else if (weight >= 235 && weight < 301)
			return SecondaryStatLevel.HIGH;
		
		else
			return SecondaryStatLevel.NONE;
	}

	/// <summary>
	/// Uses the same banding pattern as weight with its own ranges: 100–129 LOW, 130–169 MEDIUM,
	/// 170–200 HIGH, otherwise NONE.
	/// </summary>
	public SecondaryStatLevel getHeightLevel()
	{
		if (height >= 100 && height < 130)
			return SecondaryStatLevel.LOW;
		
		else if (height >= 130 && height < 170)
			return SecondaryStatLevel.MEDIUM;
		
		else if (height >= 170 && height < 201)
			return SecondaryStatLevel.HIGH;
		
		else
			return SecondaryStatLevel.NONE;
	}

	/// <summary>
	/// Age bands are 50–79 LOW, 80–119 MEDIUM and 120–150 HIGH; anything else is NONE, so an age of
	/// 30 gives NONE.
	/// </summary>
	public SecondaryStatLevel getAgeLevel()
	{
		if (age >= 50 && age < 80)
			return SecondaryStatLevel.LOW;
		
		else if (age >= 80 && age < 120)
			return SecondaryStatLevel.MEDIUM;
		
		else if (age >= 120 && age < 151)
			return SecondaryStatLevel.HIGH;
		
		else
			return SecondaryStatLevel.NONE;
	}

	public float getDirt()
	{
		return dirt;
	}

	public void setDirt(float aDirt)
	{
		dirt = aDirt;
	}

	/// <summary>
	/// Returns true only on the call that takes dirt from above zero to zero or below, and clamps
	/// dirt to 0 at that point. Example: with dirt 5, reducing by 3 leaves 2 and returns false;
	/// reducing by 3 again reaches -1, sets 0 and returns true. Later calls find dirt at 0 and
	/// return false.
	/// </summary>
	public bool reduceDirt(float aDirt)
	{
		if (dirt > 0f)
		{
			dirt -= aDirt;
			if (dirt <= 0f)
			{
				dirt = 0f;
				return true;
			}
		}
		return false;
	}

	public List<Crime> getCrimeList()
	{
		return sinnerCrimeList;
	}
	
	public string getCrimeListString()
	{
		string lSinStr = string.Empty;

		// Produces crimeId@actionRef@targetRef@motiveRef@adjectiveRef from the first crime. The
		// adjective ref comes last with no trailing separator and may be empty. An empty crime
		// list yields an empty string.
		if (sinnerCrimeList.Count > 0)
		{
			Crime lCrime = sinnerCrimeList[0];
			// Crime + @
			lSinStr += lCrime.getId() + "@";
			// Action + @
			lSinStr += lCrime.getAction().getActionRefId() + "@";
			// Target + @
			lSinStr += lCrime.getTarget().getTargetRefId() + "@";
			// Motive + @
			lSinStr += lCrime.getMotive().getMotiveRefId() + "@";
			// Adjective
			lSinStr += lCrime.getAdjective().getAdjectivetRefId();
		}
		return lSinStr;
	}

	/// <summary>
	/// Any value other than ACTION, TARGET or MOTIVE, including the default empty string, selects
	/// the combined dictionary. The dictionary object itself is returned, so the caller's edits
	/// change this sinner's multipliers.
	/// </summary>
	public Dictionary<string, float> getSinMultList(string aAttrType = "")
	{
		switch(aAttrType)
		{
		default:
			return allAttrList;
		
		case "ACTION":
			return actionAttrList;
		
		case "TARGET":
			return targetAttrList;
		
		case "MOTIVE":
			return motiveAttrList;
		
		}
	}
	
	/// <summary>
	/// Reads the combined dictionary; a tag that no crime contributed to gives 0.
	/// </summary>
	public float getSinMult(string aCrimeType)
	{
		Dictionary<string, float> lAllAttrs = getSinMultList();
		
		if (lAllAttrs.ContainsKey(aCrimeType))
		{
			return lAllAttrs[aCrimeType];
		}
		return 0f;
	}
	
	public string getStationId()
	{
		return stationId;
	}

	public void setStationId(string aId)
	{
		stationId = aId;
	}

	public Hair getHair()
	{
		return hair;
	}

	public void setHair(Hair aHair)
	{
		hair = aHair;
	}

	public int getEyeIndex()
	{
		return eyeIndex;
	}

	public void setEyeIndex(int aIndex)
	{
		eyeIndex = aIndex;
	}

	public int getMouthIndex()
	{
		return mouthIndex;
	}
	
	public void setMouthIndex(int aIndex)
	{
		mouthIndex = aIndex;
	}

	public int getFaceHairIndex()
	{
		return faceHairIndex;
	}
	
	public void setFaceHairIndex(int aIndex)
	{
		faceHairIndex = aIndex;
	}

	/// <summary>
	/// Replaces hair and all three face indices in one call, with no checks on the values.
	/// </summary>
	public void setFaceInfo(Hair aHair, int aEyeIndex, int aMouthIndex, int aFaceHairIndex)
	{
		hair = aHair;
		eyeIndex = aEyeIndex;
		mouthIndex = aMouthIndex;
		faceHairIndex = aFaceHairIndex;
	}
}
