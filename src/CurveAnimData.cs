/*
 * CurveAnimData is one animation track. i is the index of the control point or taper key it
 * drives, n carries a scalar or 0/1 curve, and x, y and z carry vector components. Save writes
 * only non-null curves that have keys, Create builds a fresh track from such JSON, and Load merges
 * JSON into an existing track.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CurveAnimData
{	
	public int i;
	
	public AnimationCurve n = new AnimationCurve(),x = new AnimationCurve(),y = new AnimationCurve(),z = new AnimationCurve();
	
	public CurveAnimData() { }
	
	/// <summary>
	/// Lists the keys of n, x, y and z in that order, one per line, so it reads all four curves.
	/// </summary>
	public override string ToString ()
	{
		string s = string.Empty;
		if(n.keys.Length > 0)
		{
			for(int i = 0; i < n.keys.Length; i++)
			{
				s += KeyframeToString(n.keys[i]);
				s += "\n";
			}
		}
		
		if(x.keys.Length > 0)
		{
			for(int i = 0; i < x.keys.Length; i++)
			{
				s += KeyframeToString(x.keys[i]);
				s += "\n";
			}
		}
		
		if(y.keys.Length > 0)
		{
			for(int i = 0; i < y.keys.Length; i++)
			{
				s += KeyframeToString(y.keys[i]);
				s += "\n";
			}
		}
		
		if(z.keys.Length > 0)
		{
			for(int i = 0; i < z.keys.Length; i++)
			{
				s += KeyframeToString(z.keys[i]);
				s += "\n";
			}
		}
		
		return s;
	}
	
	public static string KeyframeToString(Keyframe k)
	{
		return "time: "+k.time+", Value"+k.value;
	}
	
	public JSONObject Save() 
	{
		JSONObject animData = JSONObject.Create();
		animData.AddField("i",i);
		
		if(n != null && n.keys.Length > 0)
			animData.AddField("n", JSONTemplates.FromAnimationCurve(n));
		
		
		if(x != null && x.keys.Length > 0)
			animData.AddField("x", JSONTemplates.FromAnimationCurve(x));
		
		
		if(y != null && y.keys.Length > 0)
			animData.AddField("y", JSONTemplates.FromAnimationCurve(y));
		
		
		if(z != null && z.keys.Length > 0)
			animData.AddField("z", JSONTemplates.FromAnimationCurve(z));
		
		
		return animData;
	}
	
	public static CurveAnimData Create(JSONObject data)
	{
		CurveAnimData nextAnimData = new CurveAnimData();
		// Unlike Load, this reads i without a HasField check; curves absent from the JSON stay
		// empty.
		nextAnimData.i = (int)data.GetField("i").n;
		
		if(data.HasField("n"))
			nextAnimData.n = JSONTemplates.ToAnimationCurve(data.GetField("n"));
		
		
		if(data.HasField("x"))
			nextAnimData.x = JSONTemplates.ToAnimationCurve(data.GetField("x"));
		
		
		if(data.HasField("y"))
			nextAnimData.y = JSONTemplates.ToAnimationCurve(data.GetField("y"));
		
		
		if(data.HasField("z"))
			nextAnimData.z = JSONTemplates.ToAnimationCurve(data.GetField("z"));
		
		
		return nextAnimData;
	}
	
	public void Load(JSONObject data)
	{
		if(data.HasField("i"))
			i = (int)data.GetField("i").n;
		
		AnimationCurve tempCurve;
		if(data.HasField("n"))
		{
			// A curve with more than one key has the loaded keys added onto it; a null curve or
			// one with a single key is replaced.
			if(n !=null && n.keys.Length > 1)
			{
				tempCurve = JSONTemplates.ToAnimationCurve(data.GetField("n"));
				for(int i = 0; i < tempCurve.keys.Length; i++)
				{
					n.AddKey(tempCurve.keys[i]);
				}
			}
			else
				n = JSONTemplates.ToAnimationCurve(data.GetField("n"));
		}
		
		if(data.HasField("x"))
		{
			if(x!=null && x.keys.Length > 1)
			{
				tempCurve = JSONTemplates.ToAnimationCurve(data.GetField("x"));
				for(int i = 0; i < tempCurve.keys.Length; i++)
				{
					x.AddKey(tempCurve.keys[i]);
				}
			}
			else
				x = JSONTemplates.ToAnimationCurve(data.GetField("x"));
		}
		
		if(data.HasField("y"))
		{
			if(y!=null && y.keys.Length > 1)
			{
				tempCurve = JSONTemplates.ToAnimationCurve(data.GetField("y"));
				for(int i = 0; i < tempCurve.keys.Length; i++)
				{
					y.AddKey(tempCurve.keys[i]);
				}
			}
			else
				y = JSONTemplates.ToAnimationCurve(data.GetField("y"));
		}
		
		if(data.HasField("z"))
		{
			if(z!= null && z.keys.Length > 1)
			{
				tempCurve = JSONTemplates.ToAnimationCurve(data.GetField("z"));
				for(int i = 0; i < tempCurve.keys.Length; i++)
				{
					z.AddKey(tempCurve.keys[i]);
				}
			}
			else
				z = JSONTemplates.ToAnimationCurve(data.GetField("z"));
		}
		
	}
	

}
