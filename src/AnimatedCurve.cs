/*
 * AnimatedCurve extends CurveObject with keyframed shape settings. SetStartKeys snapshots the
 * current settings, taper curve keys and control point positions. StoreDataKey either creates a
 * track running from that snapshot value at StartTime to a new value at a given time, or adds keys
 * to an existing track. animAttrs and animAttrData are parallel lists. TimedIndexEval samples
 * every track at a given time, and EvalData writes the samples back into the curve's fields, each
 * frame in Update while play is set or on demand. SaveCurve and LoadCurve carry both lists in an
 * animationData JSON field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
[System.Serializable]
public class AnimatedCurve : CurveObject
{
	private float startTime;
	public float startDelay;
	public float endTime;
	public float currentTime;
	/// <summary>
	/// Time added per frame while simulate is set, in place of Time.time.
	/// </summary>
	public float timeStep;
	public bool simulate;
	
	public bool play;
	
	/// <summary>
	/// When set, tracks are sampled at the time elapsed since StartTime rather than at the absolute
	/// time.
	/// </summary>
	public bool offsetStart = true;
	
	/// <summary>
	/// Filled by SetStartKeys; StoreDataKey takes a new track's first key from the first entry
	/// whose name matches.
	/// </summary>
	[SerializeField]
	public List<CurveUtilityDuplicates.DataStore> startDataKeys = new List<CurveUtilityDuplicates.DataStore>();
	

	/// <summary>
	/// Setting name of each track, paired by position with animAttrData.
	/// </summary>
	public List<string> animAttrs = new List<string>();
	
	[SerializeField]
	public List<CurveAnimData> animAttrData = new List<CurveAnimData>();
	
	private bool showCurveObjectOptions = false;
	
	private bool showAnimationUI = false;
	
	private bool showStartData = false;
	
	private bool showAnimationData = false;
	
	private bool showAddAnimationUI = false;
	
	private static Dictionary<string,int> hm;
	
	/// <summary>
	/// Names match the strings used by SetStartKeys and EvalData; StoreDataKey compares against
	/// ToString of several members.
	/// </summary>
	public enum CurveAnimationAttributes
	{
		UNSET,
		spiral,
		spiralRadius,
		spiralOffset,
		spiralTaper,
		spiralTwist,
		reverseSpiral,
		tube,
		innerRadius,
		radius,
		edgeOffset,
		twist,
		taper,
		uRepeat,
		vRepeat,
		uSquish,
		vSquish,
		uOffset,
		vOffset,
		taperCurveKey,
		curvePointPos
	};
	
	public float StartTime
	{
		// The delay is added only on read, so setting StartTime and then reading it back returns
		// the value plus startDelay.
		get { return startTime + startDelay;}
		set { startTime = value;}
	}
	
	public bool ShowCurveObjectOptions
	{
		get { return showCurveObjectOptions; }
		set { showCurveObjectOptions = value; }
	}
	
	public bool ShowAnimationUI
	{
		get { return showAnimationUI; }
		set { showAnimationUI = value; }
	}
	
	public bool ShowStartData
	{
		get { return showStartData; }
		set { showStartData = value; }
	}
	
	public bool ShowAnimationData
	{
		get { return showAnimationData; }
		set { showAnimationData = value; }
	}
	
	public bool ShowAddAnimationUI
	{
		get { return showAddAnimationUI; }
		set { showAddAnimationUI = value; }
	}
	
	/// <summary>
	/// True when a track named str has index i; animAttrData is read at positions of animAttrs,
	/// so both lists must have the same length.
	/// </summary>
	public bool HasIntAttr(int i, string str)
	{
		if(animAttrs.Contains(str))
		{
			for(int j = 0; j < animAttrs.Count; j++)
			{
				if(animAttrs[j] == str && animAttrData[j].i == i)
				return true;
			}
		}
		return false;
	}
	
	public void StoreDataKey(float time, CurveUtilityDuplicates.DataStore data)
	{
		int index = 0;
		// A new track is made when the name is not animated yet, or when it is animated but no
		// track has this index.
		if(!animAttrs.Contains(data.str)|| (animAttrs.Contains(data.str) && !HasIntAttr(data.i, data.str)))
		{
			CurveAnimData newAttrData = new CurveAnimData();
			
			// If no start entry has this name nothing is stored, so SetStartKeys must run first.
			for(int i = 0; i < startDataKeys.Count; i++)
			{
				if(startDataKeys[i].str == data.str)
				{
					if(data.str == CurveAnimationAttributes.curvePointPos.ToString())
					{
						newAttrData.i = data.i;
						newAttrData.x = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].v3.x),new Keyframe(time,data.v3.x)});
						newAttrData.y = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].v3.y),new Keyframe(time,data.v3.y)});
						newAttrData.z = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].v3.z),new Keyframe(time,data.v3.z)});
						Debug.Log(startDataKeys[i].v3.z +", "+data.v3.z);
					}
					else if(data.str == CurveAnimationAttributes.taperCurveKey.ToString())
					{
						newAttrData.i = data.i;
						newAttrData.x = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].v3.x),new Keyframe(time,data.v3.x)});
						newAttrData.y = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].v3.y),new Keyframe(time,data.v3.y)});	
					}
					else if(data.str == CurveAnimationAttributes.tube.ToString() || data.str == CurveAnimationAttributes.spiral.ToString() || data.str == CurveAnimationAttributes.reverseSpiral.ToString())
					{
						//For animating false and true
						newAttrData.n = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime, startDataKeys[i].b ? 1: 0),new Keyframe(time, data.b ? 1: 0)});
						
					}
	 				else
					{
						newAttrData.n = new AnimationCurve(new Keyframe[]{new Keyframe(StartTime,startDataKeys[i].n),new Keyframe(time,data.n)});
					}
					
					
					animAttrs.Add(data.str);
					animAttrData.Add(newAttrData);
					return;
				}
			}	
		}
		else
		{
			// index ends at the track with this name and index.
			for(int i = 0; i < animAttrs.Count; i++)
			{
				if(animAttrs[i] == data.str && animAttrData[i].i == data.i)
				{
					index = i;
				}
			}
				
			if(data.str == CurveAnimationAttributes.curvePointPos.ToString())
			{
				animAttrData[index].x.AddKey(new Keyframe(time,data.v3.x));
				animAttrData[index].y.AddKey(new Keyframe(time,data.v3.y));
				animAttrData[index].z.AddKey(new Keyframe(time,data.v3.z));
				
			}
			else if(data.str == CurveAnimationAttributes.taperCurveKey.ToString())
			{
				animAttrData[index].x.AddKey(new Keyframe(time,data.v3.x));
				animAttrData[index].y.AddKey(new Keyframe(time,data.v3.y));
			}
			else if(data.str == CurveAnimationAttributes.tube.ToString() || data.str == CurveAnimationAttributes.spiral.ToString() || data.str == CurveAnimationAttributes.reverseSpiral.ToString())
			{
				// Booleans are keyed as 1 and 0 so they can be placed on a curve.
				animAttrData[index].n.AddKey(new Keyframe(time, data.b ? 1: 0));
			}
			else
			{
				animAttrData[index].n.AddKey(new Keyframe(time,data.n));
			}
			
			
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// index addresses startDataKeys in the order SetStartKeys wrote them.
	/// </summary>
	public void ChangeStartData(int index, CurveUtilityDuplicates.DataStore data)
	{
		startDataKeys[index] = data;
	}	
	
	
	
	/// <summary>
	/// The entry order is fixed: sixteen named settings, then one taperCurveKey per taper key with
	/// v3 = (time, value, 0), then one curvePointPos per control point with its local position,
	/// where i holds the key or point index.
	/// </summary>
	public void SetStartKeys()
	{
		startDataKeys.Clear();
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "spiral", b = this.spiral});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "spiralRadius", n = this.spiralRadius});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "spiralOffset", n = this.spiralOffset});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "spiralTaper", n = this.spiralTaper});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "spiralTwist", n = this.spiralTwist});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "reverseSpiral", b = this.reverseSpiral});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "tube", b = this.tube});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "innerRadius", n = this.innerRadius});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "radius", n = this.radius});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "edgeOffset", n = this.edgeOffset});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "twist", n = this.twist});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "taper", n = this.taper});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "uRepeat", n = this.uRepeat});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "vRepeat", n = this.vRepeat});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "uOffset", n = this.uOffset});
		
		startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "vOffset", n = this.vOffset});
		
		for(int i = 0; i < taperCurve.keys.Length; i++)
		{
			startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "taperCurveKey", i = i, 
				v3 = new Vector3(taperCurve.keys[i].time,taperCurve.keys[i].value,0)});
		}
		
		for(int i = 0; i < curveControlPoints.Count; i++)
		{
			startDataKeys.Add(new CurveUtilityDuplicates.DataStore(){str = "curvePointPos", i = i, 
				v3 = curveControlPoints[i].transform.localPosition});
		}
	}
	
	public void SetToStart()
	{
		currentTime = StartTime;
		TimedIndexEval(StartTime);		
	}
	
	/// <summary>
	/// Each track's curves are sampled at the given time into one DataStore, with name and index
	/// copied from the parallel lists (a 0/1 track reads true above one half), and the result is
	/// applied through EvalData.
	/// </summary>
	public void TimedIndexEval(float currentTime)
	{
		for(int i = 0; i < animAttrs.Count; i++)
		{
			CurveUtilityDuplicates.DataStore eval = new CurveUtilityDuplicates.DataStore()
			{
				str = animAttrs[i],
				i = animAttrData[i].i,
				n = animAttrData[i].n.Evaluate(currentTime),
				b = animAttrData[i].n.Evaluate(currentTime) > 0.5f,
				v3 = new Vector3(animAttrData[i].x.Evaluate(currentTime), animAttrData[i].y.Evaluate(currentTime),animAttrData[i].z.Evaluate(currentTime))
			};
			EvalData(eval);
		}
	}
	
	/// <summary>
	/// taperCurveKey moves key i to time v3.x and value v3.y, and curvePointPos sets control point
	/// i's local position, so i must be within those lists; unknown names are logged and ignored.
	/// </summary>
	public void EvalData(CurveUtilityDuplicates.DataStore data)
	{
		switch(data.str)
		{
		case "spiral":
			spiral = data.b;
			break;
			
		case "spiralRadius":
			spiralRadius = data.n;
			break;
			
		case "spiralOffset":
			spiralOffset = data.n;
			break;
			
		case "spiralTaper":
			spiralTaper = data.n;
			break;
				
		case "spiralTwist":
			spiralTwist = data.n;
			break;
			
		case "reverseSpiral":
			reverseSpiral = data.b;
			break;
				
		case "tube":
			tube = data.b;
			break;
						
		case "innerRadius":
			innerRadius = data.n;
			break;
			
		case "radius":
			radius = data.n;
			break;
			
		case "edgeOffset":
			edgeOffset = data.n;
			break;
		
		case "twist":
			twist = data.n;
			break;
				
		case "taper":
			taper = data.n;
			break;
		
		case "uRepeat":
			uRepeat = data.n;
			break;
			
		case "vRepeat":
			vRepeat = data.n;
			break;
			
		case "uOffset":
			uOffset = data.n;
			break;
		
		case "vOffset":
			vOffset = data.n;
			break;
		
		case "taperCurveKey":
			taperCurve.MoveKey(data.i, new Keyframe(data.v3.x, data.v3.y));
			break;
			
		case "curvePointPos":
			curveControlPoints[data.i].transform.localPosition = data.v3;
			break;
			
		default:
			Debug.Log("Fell Through on: "+ data.str);
			break;
		}
	}
	
	public override void Update ()
	{
		if(play)
		{
			
			if(simulate)
			{
				// e.g. with StartTime 2, timeStep 0.5 and endTime 4, currentTime 4 still plays and
				// is sampled at 2 when offsetStart is set; the next step reaches 4.5, wraps to 2,
				// and is sampled at 0.
				currentTime += timeStep;
				if(currentTime > endTime)
				{
					currentTime = StartTime;
				}
				
				TimedIndexEval(offsetStart? currentTime - StartTime : currentTime);
			}
			else
			{
				// Follows game time directly; endTime is not applied on this path.
				TimedIndexEval(offsetStart? Time.time - StartTime : Time.time);
			}
		}
		
		// Runs after this frame's settings have been applied.
		base.Update ();
	}
	
	public override JSONObject SaveCurve ()
	{
		// Adds animationData to the base save, with animAttrs as a string array and animAttrData
		// as an array of CurveAnimData.Save objects in the same order, so the lists stay paired on
		// load.
		JSONObject o = base.SaveCurve ();
		
		JSONObject animationData = JSONObject.Create();
		JSONObject animAttributes = JSONObject.Create();
		
		for(int i = 0; i < animAttrs.Count; i++)
		{
			animAttributes.Add(animAttrs[i]);
		}
		animationData.AddField("animAttrs",animAttributes);
		
		
		JSONObject animAttrDataArr = JSONObject.Create();
		for(int i = 0; i < animAttrData.Count; i++)
		{
			animAttrDataArr.Add(animAttrData[i].Save());
		}
		animationData.AddField("animAttrData",animAttrDataArr);
		
		
		o.AddField("animationData", animationData);
		
		return o;
	}
	
	public override void LoadCurve (JSONObject curveJSON, bool clearPointsFirst = true, bool loadPointsFromSave = true)
	{
		// Loaded names and tracks are appended to the current lists, which are not cleared here;
		// missing fields are skipped.
		base.LoadCurve (curveJSON, clearPointsFirst, loadPointsFromSave);
		
		if(curveJSON.HasField("animationData"))
		{
			curveJSON = curveJSON.GetField("animationData");
			if(curveJSON.HasField("animAttrs"))
			{
				foreach(JSONObject obj in curveJSON.GetField("animAttrs").list)
				{
					animAttrs.Add (obj.str);
				}
			}
			
			if(curveJSON.HasField("animAttrData"))
			{
				JSONObject jsoAnimAttrData = curveJSON.GetField("animAttrData");
				for(int i = 0; i < jsoAnimAttrData.list.Count; i++)
				{
					animAttrData.Add(CurveAnimData.Create(jsoAnimAttrData.list[i]));
				}
			}
		}
	
	}
	
}
