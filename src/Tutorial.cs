/*
 * Holds the settings for one tutorial step: its ids, order index, text, next-instruction string,
 * character texture path, text position, and the show flag, anchor and geometry for a UI arrow, a
 * field arrow and a frame. Each string, the order index and each of the three show flags is kept
 * only in an Encode string field. A private property of the same name without the suffix writes
 * that field through SC.FromString, SC.FromInt or SC.FromBool and reads it back through
 * SC.ToString, SC.ToInt or SC.ToBool. Vector2 values are stored directly. Only the two
 * constructors set values, and the public get and check methods read them, repeating the SC read
 * call each time.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial {
	// Fields
	// defines a particular tutorial
    private string tutorialRefIdEncode;
    /// <summary>
    /// Like tutorialRefIdEncode above, this and every other Encode field hold whatever the matching
    /// SC.From call returned, so code should read and write them through the private properties
    /// below rather than directly. They are null until a constructor assigns the property.
    /// </summary>
    private string tutorialSetRefIdEncode;
    private string tutorialOrderIndexEncode;
    private string tutorialTextEncode;
    private string nextInstructionEncode;
    private string charaTexturePathEncode;
    /// <summary>
    /// The Vector2 fields hold their values as given, with no SC call, and since Vector2 is a
    /// struct every getter returns a copy.
    /// </summary>
    private Vector2 textPos;
    private string showUIArrowEncode;
    private string uiArrowAnchorEncode;
    private Vector2 uiArrowRelativePos;
    private Vector2 uiArrowHitBoxScale;
    private Vector2 uiArrowHitBoxOffset;
    private string showFieldArrowEncode;
    private string fieldArrowAnchorEncode;
    private Vector2 fieldArrowHitBoxScale;
    private Vector2 fieldArrowHitBoxOffset;
    private string showFrameEncode;
    private string frameAnchorEncode;
    private Vector2 frameRelativePos;
    private Vector2 frameScale;
	
    /// <summary>
    /// Assigns every wrapped property an empty string, 0 or false so each Encode field is set
    /// through SC instead of left null; new Vector2() is (0, 0).
    /// </summary>
    public Tutorial() {
    	tutorialRefId = string.Empty;
        tutorialSetRefId = string.Empty;
        tutorialOrderIndex = 0;
        tutorialText = string.Empty;
        nextInstruction = string.Empty;
        charaTexturePath = string.Empty;
        textPos = new Vector2();

        showUIArrow = false;
        uiArrowAnchor = string.Empty;
        uiArrowRelativePos = new Vector2();
        uiArrowHitBoxScale = new Vector2();
        uiArrowHitBoxOffset = new Vector2();

        showFieldArrow = false;
        fieldArrowAnchor = string.Empty;
        fieldArrowHitBoxScale = new Vector2();
        fieldArrowHitBoxOffset = new Vector2();

        showFrame = false;
        frameAnchor = string.Empty;
        frameRelativePos = new Vector2();
        frameScale = new Vector2();
    }

	/// <summary>
	/// Takes the values in the same order as the fields. Each string, the order index and each flag
	/// goes through its property setter and so through SC before it is stored. Nothing else in the
	/// class assigns these fields, so a Tutorial keeps the values given here.
	/// </summary>
	public Tutorial (string aTutorialRefId, string aTutorialSetRefId, int aTutorialOrderIndex,
	                 string aTutorialText, string aNextInstr, string aCharaTexture, Vector2 aTextPos,
	                 bool aShowUIArrow,string aUIArrowAnchor, Vector2 aUIArrowPos, Vector2 aUIArrowScale, Vector2 aUIArrowOffset,
	                 bool aShowFieldArrow, string aFieldArrowAnchor, Vector2 aFieldArrowScale, Vector2 aFieldArrowOffset,
	                 bool aShowFrame, string aFrameAnchor, Vector2 aFramePos, Vector2 aFrameScale) {
		tutorialRefId = aTutorialRefId;
		tutorialSetRefId = aTutorialSetRefId;
		tutorialOrderIndex = aTutorialOrderIndex;
		tutorialText = aTutorialText;
		nextInstruction = aNextInstr;
		charaTexturePath = aCharaTexture;
        textPos = aTextPos;
		
        showUIArrow = aShowUIArrow;
        uiArrowAnchor = aUIArrowAnchor;
        uiArrowRelativePos = aUIArrowPos;
        uiArrowHitBoxScale = aUIArrowScale;
        uiArrowHitBoxOffset = aUIArrowOffset;

        showFieldArrow = aShowFieldArrow;
        fieldArrowAnchor = aFieldArrowAnchor;
        fieldArrowHitBoxScale = aFieldArrowScale;
        fieldArrowHitBoxOffset = aFieldArrowOffset;

        showFrame = aShowFrame;
        frameAnchor = aFrameAnchor;
        frameRelativePos = aFramePos;
        frameScale = aFrameScale;
	}

    /// <summary>
    /// Every wrapped string property follows this pattern: the setter stores SC.FromString(value)
    /// in the matching Encode field and the getter returns SC.ToString of it, so the conversion
    /// runs on each read.
    /// </summary>
    private string tutorialRefId {
        get {
            return SC.ToString(tutorialRefIdEncode);
        }
        set {
            tutorialRefIdEncode = SC.FromString(value);
        }
    }

    private string tutorialSetRefId {
        get {
            return SC.ToString(tutorialSetRefIdEncode);
        }
        set {
            tutorialSetRefIdEncode = SC.FromString(value);
        }
    }

    /// <summary>
    /// The int form of the same pattern, through SC.FromInt and SC.ToInt; after the default
    /// constructor this reads back as 0.
    /// </summary>
    private int tutorialOrderIndex {
        get {
            return SC.ToInt(tutorialOrderIndexEncode);
        }
        set {
            tutorialOrderIndexEncode = SC.FromInt(value);
        }
    }

    private string tutorialText {
        get {
            return SC.ToString(tutorialTextEncode);
        }
        set {
            tutorialTextEncode = SC.FromString(value);
        }
    }

    private string nextInstruction {
        get {
            return SC.ToString(nextInstructionEncode);
        }
        set {
            nextInstructionEncode = SC.FromString(value);
        }
    }

    private string charaTexturePath {
        get {
            return SC.ToString(charaTexturePathEncode);
        }
        set {
            charaTexturePathEncode = SC.FromString(value);
        }
    }

    /// <summary>
    /// The bool form, through SC.FromBool and SC.ToBool; showFieldArrow and showFrame below work
    /// the same way.
    /// </summary>
    private bool showUIArrow {
        get {
            return SC.ToBool(showUIArrowEncode);
        }
        set {
            showUIArrowEncode = SC.FromBool(value);
        }
    }

    private string uiArrowAnchor {
        get {
            return SC.ToString(uiArrowAnchorEncode);
        }
        set {
            uiArrowAnchorEncode = SC.FromString(value);
        }
    }

    private bool showFieldArrow {
        get {
            return SC.ToBool(showFieldArrowEncode);
        }
        set {
            showFieldArrowEncode = SC.FromBool(value);
        }
    }

    private string fieldArrowAnchor {
        get {
            return SC.ToString(fieldArrowAnchorEncode);
        }
        set {
            fieldArrowAnchorEncode = SC.FromString(value);
        }
    }

    private bool showFrame {
        get {
            return SC.ToBool(showFrameEncode);
        }
        set {
            showFrameEncode = SC.FromBool(value);
        }
    }

    private string frameAnchor {
        get {
            return SC.ToString(frameAnchorEncode);
        }
        set {
            frameAnchorEncode = SC.FromString(value);
        }
    }

	// Methods
	public string getTutorialRefId() {
		return tutorialRefId;
	}

	public string getTutorialSetRefId() {
		return tutorialSetRefId;
	}

	public int getTutorialOrderIndex() {
		return tutorialOrderIndex;
	}

	public string getTutorialText() {
		return tutorialText;
	}

	public string getNextInstruction() {
		return nextInstruction;
	}

	public string getCharaTexturePath() {
		return charaTexturePath;
	}

	public Vector2 getTextPos() {
		return textPos;
	}

	/// <summary>
	/// The three check methods return whether the UI arrow, field arrow and frame are shown; their
	/// anchor and Vector2 getters return the stored values whatever the flag says.
	/// </summary>
	public bool checkShowUIArrow() {
        return showUIArrow;
    }

    public string getUIArrowAnchor() {
        return uiArrowAnchor;
    }

    public Vector2 getUIArrowRelativePos() {
        return uiArrowRelativePos;
    }

    public Vector2 getUIArrowHitBoxScale() {
        return uiArrowHitBoxScale;
    }

    public Vector2 getUIArrowHitBoxOffset() {
        return uiArrowHitBoxOffset;
    }

    public bool checkShowFieldArrow() {
        return showFieldArrow;
    }

    /// <summary>
    /// The field arrow has an anchor, hit box scale and hit box offset but, unlike the UI arrow, no
    /// relative position.
    /// </summary>
    public string getFieldArrowAnchor() {
        return fieldArrowAnchor;
    }

    public Vector2 getFieldArrowHitBoxScale() {
        return fieldArrowHitBoxScale;
    }

    public Vector2 getFieldArrowHitBoxOffset() {
        return fieldArrowHitBoxOffset;
    }

    public bool checkShowFrame() {
        return showFrame;
    }

    public string getFrameAnchor() {
        return frameAnchor;
    }

    public Vector2 getFrameRelativePos() {
        return frameRelativePos;
    }

    public Vector2 getFrameScale() {
        return frameScale;
    }
}
