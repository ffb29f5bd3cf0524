/*
 * Holds one objective's definition and its progress. Every scalar is kept in a string field made
 * by SC's From methods and read back through SC's To methods inside private properties. The public
 * get and set methods go through those properties, except for rewardList, which is stored and
 * returned as is. The full constructor sets the definition, zeroes the progress counters and fills
 * the [reqCount] placeholder in the name. After that, callers advance progress with
 * addTurnsElapsed or addTimeElapsed and read their result, or the check methods, to learn whether
 * the limit still allows play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ObjectiveV3
{
    #region encode
    /// <summary>
    /// Each string field backs the property of the same name without the Encode suffix. Write
    /// through the property so the stored form matches what the getter expects.
    /// </summary>
    string objectiveRefIdEncode;
    string nextObjectiveRefIdEncode;
    string objectiveNameEncode;
    string objectiveDescEncode;
    string objectiveTypeEncode;
    string objectiveStringEncode;
    string reqCountEncode;
    string objectiveTurnLimitEncode;
    string objectiveTimeLimitEncode;
    /// <summary>
    /// Not passed through SC, so both the field and getRewardList expose the list reference itself.
    /// </summary>
    List<Hashtable> rewardList;
    string isStageEndClearEncode;
    string isObjectiveStartCountEncode;
    string turnsElapsedEncode;
    string timeElapsedEncode;
    string initialCountEncode;

    string objectiveRefId
    {
        get
        {
            return SC.ToString(objectiveRefIdEncode);
        }

        set
        {
            objectiveRefIdEncode = SC.FromString(value);
        }
    }

    string nextObjectiveRefId
    {
        get
        {
            return SC.ToString(nextObjectiveRefIdEncode);
        }

        set
        {
            nextObjectiveRefIdEncode = SC.FromString(value);
        }
    }

    string objectiveName
    {
        get
        {
            return SC.ToString(objectiveNameEncode);
        }

        set
        {
            objectiveNameEncode = SC.FromString(value);
        }
    }

    string objectiveDesc
    {
        get
        {
            return SC.ToString(objectiveDescEncode);
        }

        set
        {
            objectiveDescEncode = SC.FromString(value);
        }
    }

    string objectiveType
    {
        get
        {
            return SC.ToString(objectiveTypeEncode);
        }

        set
        {
            objectiveTypeEncode = SC.FromString(value);
        }
    }

    string objectiveString
    {
        get
        {
            return SC.ToString(objectiveStringEncode);
        }

        set
        {
            objectiveStringEncode = SC.FromString(value);
        }
    }

    int reqCount
    {
        get
        {
            return SC.ToInt(reqCountEncode);
        }

        set
        {
            reqCountEncode = SC.FromInt(value);
        }
    }

    int objectiveTurnLimit
    {
        get
        {
            return SC.ToInt(objectiveTurnLimitEncode);
        }

        set
        {
            objectiveTurnLimitEncode = SC.FromInt(value);
        }
    }

    int objectiveTimeLimit
    {
        get
        {
            return SC.ToInt(objectiveTimeLimitEncode);
        }

        set
        {
            objectiveTimeLimitEncode = SC.FromInt(value);
        }
    }

    bool isStageEndClear
    {
        get
        {
            return SC.ToBool(isStageEndClearEncode);
        }

        set
        {
            isStageEndClearEncode = SC.FromBool(value);
        }
    }

    bool isObjectiveStartCount
    {
        get
        {
            return SC.ToBool(isObjectiveStartCountEncode);
        }

        set
        {
            isObjectiveStartCountEncode = SC.FromBool(value);
        }
    }

    /// <summary>
    /// Int properties convert on every read and write, so += on turnsElapsed or timeElapsed reads
    /// through SC.ToInt and writes back through SC.FromInt.
    /// </summary>
    int turnsElapsed
    {
        get
        {
            return SC.ToInt(turnsElapsedEncode);
        }

        set
        {
            turnsElapsedEncode = SC.FromInt(value);
        }
    }

    int timeElapsed
    {
        get
        {
            return SC.ToInt(timeElapsedEncode);
        }

        set
        {
            timeElapsedEncode = SC.FromInt(value);
        }
    }

    int initialCount
    {
        get
        {
            return SC.ToInt(initialCountEncode);
        }

        set
        {
            initialCountEncode = SC.FromInt(value);
        }
    }
    #endregion

    /// <summary>
    /// Starts blank: empty strings, zero numbers, false flags and a new empty reward list. Both
    /// limits are 0, so checkTurnLimit and checkTimeLimit return false until a limit is set.
    /// </summary>
    public ObjectiveV3()
    {
        objectiveRefId = string.Empty;
        nextObjectiveRefId = string.Empty;
        objectiveName = string.Empty;
        objectiveDesc = string.Empty;
        objectiveType = string.Empty;
        objectiveString = string.Empty;
        reqCount = 0;
        objectiveTurnLimit = 0;
        objectiveTimeLimit = 0;
        rewardList = new List<Hashtable>();
        isStageEndClear = false;
        isObjectiveStartCount = false;
        turnsElapsed = 0;
        timeElapsed = 0;
        initialCount = 0;
    }

    /// <summary>
    /// aReward is stored by reference, so later changes the caller makes to that list show up in
    /// getRewardList. The progress counters start at zero whatever the arguments are.
    /// </summary>
    public ObjectiveV3(string aRefId, string aNext, string aName, string aDesc, string aType, string aString, int aReqCount, int aTurnLimit, int aTimeLimit, List<Hashtable> aReward, bool aStageEndClear, bool aObjStartCount)
    {
        objectiveRefId = aRefId;
        nextObjectiveRefId = aNext;
        objectiveName = aName;
        objectiveDesc = aDesc;
        objectiveType = aType;
        objectiveString = aString;
        reqCount = aReqCount;
        objectiveTurnLimit = aTurnLimit;
        objectiveTimeLimit = aTimeLimit;
        rewardList = aReward;
        isStageEndClear = aStageEndClear;
        isObjectiveStartCount = aObjStartCount;
        turnsElapsed = 0;
        timeElapsed = 0;
        initialCount = 0;

        // Runs after reqCount is set, so every [reqCount] in the name takes that value: a name of
        // "Collect [reqCount] gems" with aReqCount 3 becomes "Collect 3 gems". The description is
        // left unchanged.
        objectiveName = objectiveName.Replace("[reqCount]", reqCount.ToString());
    }

    public string getObjectiveRefId()
    {
        return objectiveRefId;
    }

    public string getNextObjectiveRefId()
    {
        return nextObjectiveRefId;
    }

    public string getObjectiveName()
    {
        return objectiveName;
    }

    public string getObjectiveDesc()
    {
        return objectiveDesc;
    }

    public string getObjectiveType()
    {
        return objectiveType;
    }

    public string getObjectiveString()
    {
        return objectiveString;
    }

    /// <summary>
    /// Reads objectiveString as a number through CommonAPI.parseInt, for objectives whose string
    /// holds a number.
    /// </summary>
    public int getObjectiveInt()
    {
        return CommonAPI.parseInt(objectiveString);
    }

    public int getReqCount()
    {
        return reqCount;
    }

    public int getObjectiveTurnLimit()
    {
        return objectiveTurnLimit;
    }

    public int getObjectiveTimeLimit()
    {
        return objectiveTimeLimit;
    }

    /// <summary>
    /// The only way to change a limit after construction; the turn limit has no setter.
    /// </summary>
    public void setObjectiveTimeLimit(int aTime)
    {
        objectiveTimeLimit = aTime;
    }

    public List<Hashtable> getRewardList()
    {
        return rewardList;
    }
    
    public bool checkIsStageEndClear()
    {
        return isStageEndClear;
    }
    
    public bool checkIsObjectiveStartCount()
    {
        return isObjectiveStartCount;
    }
    
    public int getInitialCount()
    {
        return initialCount;
    }
    
    /// <summary>
    /// Only stored and returned here; no method in this class reads initialCount for its own logic.
    /// </summary>
    public void setInitialCount(int aInit)
    {
        initialCount = aInit;
    }
    
    public int getTurnsElapsed()
    {
        return turnsElapsed;
    }
    
    /// <summary>
    /// Clamped at zero: a limit of 10 with 12 turns elapsed gives 0, not -2.
    /// </summary>
    public int getTurnsLeft()
    {
        return Mathf.Max(0, objectiveTurnLimit - turnsElapsed);
    }
    
    public void setTurnsElapsed(int aElapsed)
    {
        turnsElapsed = aElapsed;
    }
    
    /// <summary>
    /// Adds the turns first and then reports checkTurnLimit, so the call that reaches the limit
    /// returns false. For example, with a limit of 10 and 9 turns elapsed, adding 1 gives 10 and
    /// returns false.
    /// </summary>
    public bool addTurnsElapsed(int aElapsed)
    {
        turnsElapsed += aElapsed;
        return checkTurnLimit();
    }
    
    /// <summary>
    /// Strict less-than, so it is true only while turns remain. A limit of 0 makes it false from
    /// the start.
    /// </summary>
    public bool checkTurnLimit()
    {
        if (turnsElapsed < objectiveTurnLimit)
        {
            return true;
        }
        return false;
    }
    
    public int getTimeElapsed()
    {
        return timeElapsed;
    }

    public int getTimeLeft()
    {
        // Same clamp as getTurnsLeft, in the units timeElapsed is counted in.
        return Mathf.Max(0, objectiveTimeLimit - timeElapsed);
    }
    
    public void setTimeElapsed(int aElapsed)
    {
        timeElapsed = aElapsed;
    }
    
    /// <summary>
    /// Same pattern as addTurnsElapsed: the return is false once the total reaches
    /// objectiveTimeLimit.
    /// </summary>
    public bool addTimeElapsed(int aElapsed)
    {
        timeElapsed += aElapsed;
        return checkTimeLimit();
    }
    
    public bool checkTimeLimit()
    {
        // Because of setObjectiveTimeLimit, lowering the limit below timeElapsed turns this false
        // at once.
        if (timeElapsed < objectiveTimeLimit)
        {
            return true;
        }
        return false;
    }
}
