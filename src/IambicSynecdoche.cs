/*
 * When started, plays a sound and destroys the previous sonnet streams. It then builds one arched
 * curve per classroom desk, running from the teacher's mouseover UI point to that desk. Finally it
 * hands the sonnet lines to the required SonnetStreamers component and starts it. Start must run
 * first, because it fetches the components and reads the sonnet file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[RequireComponent(typeof(SonnetStreamers))]
public class IambicSynecdoche : SpellAnimation
{

	private SonnetStreamers streamerEffect;
	private CurveObject templateCurve{
		get{
			return SpellPropsManager.instance.sonnetCurve;
		}
	}
	private AudioSource audioSource;

	private string[] sonnets;
	public float arcHeightMult = 2f;
	[HideInInspector]
	public List<CurveObject> sonnetStreams = new List<CurveObject>();

	protected override void Start(){
		base.Start();
		streamerEffect = GetComponent<SonnetStreamers>();
		string poemPath = Application.dataPath + "/Data/sonnets.txt";
		// Each line of the file becomes one entry.
		sonnets = File.ReadAllLines(poemPath);
        audioSource = GetComponentInParent<AudioSource>();
	}

	protected override void ForceEnd(SchoolEvent e){
		
	}
		
	public void IambicSynecdoche_StartEffect(){
        audioSource.PlayOneShot(TeacherSoundManager.instance.iambic);
		foreach(CurveObject sonnet in sonnetStreams){
			if(sonnet != null && sonnet.gameObject != null){
				Destroy(sonnet.gameObject);
			}
		}
		sonnetStreams.Clear();
        foreach (Desk d in teacher.GetClassroom().desks)
        {
            CurveObject newStream = Instantiate(templateCurve);
            // Parented under the streamer's partToDestroy object.
            newStream.transform.parent = streamerEffect.partToDestroy.transform;
            sonnetStreams.Add(newStream);
            sonnetStreams[sonnetStreams.Count - 1].curveControlPoints[0].transform.position = base.teacher.mouseoverUIPos.position;
            sonnetStreams[sonnetStreams.Count - 1].curveControlPoints[2].transform.position = d.transform.position;
            // The middle control point sits halfway between the desk and the right hand, raised by
            // their distance times arcHeightMult; for example, 3 units apart at a multiplier of 2
            // raises it by 6. The template curve needs at least three control points.
            sonnetStreams[sonnetStreams.Count - 1].curveControlPoints[1].transform.position = Vector3.Lerp(d.transform.position, teacher.teacherRig.rightHand.position, 0.5f) + Vector3.up * Vector3.Distance(d.transform.position, teacher.teacherRig.rightHand.position) * arcHeightMult;
            sonnetStreams[sonnetStreams.Count - 1].UpdateCurve();
        }
            
        streamerEffect.FillSonnetDetails(sonnets);
		streamerEffect.StartEffect();

	}


}
