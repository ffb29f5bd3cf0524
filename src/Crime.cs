/*
 * Bundles a GameAction, a Target, an Adjective and a Motive under one id. Each object is stored
 * together with the ref id read from it at construction, and the ids live only as strings written
 * through SC.From and read through SC.To.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Crime {
	#region Serialized Variables
    private string crimeIdEncode;
    private string actionRefIdEncode;
    private GameAction action;
    private string targetRefIdEncode;
    private Target target;
    private string adjRefIdEncode;
    private Adjective adjective;
    private string motiveRefIdEncode;
    private Motive motive;
	#endregion
    
	#region Regular Variables
	#endregion
    
    //Serializer + Getters/Setters    
    private string crimeId { get { return SC.ToString(crimeIdEncode); } set { crimeIdEncode = SC.FromString(value); } }
    private string actionRefId { get { return SC.ToString(actionRefIdEncode); } set { actionRefIdEncode = SC.FromString(value); } }
    private string targetRefId { get { return SC.ToString(targetRefIdEncode); } set { targetRefIdEncode = SC.FromString(value); } }
    private string adjRefId { get { return SC.ToString(adjRefIdEncode); } set { adjRefIdEncode = SC.FromString(value); } }
    private string motiveRefId { get { return SC.ToString(motiveRefIdEncode); } set { motiveRefIdEncode = SC.FromString(value); } }

    /// <summary>
    /// Only the id is set here. The four object references stay null, so the getters return null on
    /// an instance built this way.
    /// </summary>
    public Crime() {
        this.crimeId = string.Empty;
    }

    /// <summary>
    /// Each argument is dereferenced at once to read its ref id, so a null action, target,
    /// adjective or motive throws before construction finishes. The ids are copied once here and do
    /// not follow later changes on the objects.
    /// </summary>
    public Crime(string aId, GameAction aAction, Target aTarget, Adjective aAdj, Motive aMotive) {
        this.crimeId = aId;

        this.action = aAction;
        this.actionRefId = this.action.getActionRefId();

        this.target = aTarget;
        this.targetRefId = this.target.getTargetRefId();

        this.adjective = aAdj;
        this.adjRefId = this.adjective.getAdjectivetRefId();

        this.motive = aMotive;
        this.motiveRefId = this.motive.getMotiveRefId();
    }

    public string getId() {
        return this.crimeId;
    }
    public GameAction getAction() {
        return this.action;
    }
    public Target getTarget() {
        return this.target;
    }
    public Adjective getAdjective() {
        return this.adjective;
    }
    public Motive getMotive() {
        return this.motive;
    }
}
