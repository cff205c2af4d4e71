using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out queued reports to idle police in order and drops any new report that is within
/// similarReportDistance of one already queued or assigned.
/// </summary>
public class PoliceDispatcher : MonoBehaviour {	// there should only be one object of this class
	public float similarReportDistance;

	Queue<Vector3> unassignedReports = new Queue<Vector3>();
	List<Vector3> assignedReports = new List<Vector3>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		PoliceAI[] allPolice = FindObjectsOfType<PoliceAI>();
		foreach( PoliceAI police in allPolice) {
			// Each idle officer takes at most one report per frame, in first-in, first-out order.
			if( !police.isTasked & unassignedReports.Count > 0) {
				Vector3 thisReport = unassignedReports.Dequeue(); // pop the next report
				police.task = thisReport;	// give police man the task
				police.isTasked = true;
				// Clearing this makes the officer go back to the station after this task is done.
				police.headingHome = false;
				assignedReports.Add( thisReport);	// add it to the assigned list
			}
		}
	}

	public void reportZombie( Vector3 position) {
		if( !isSimilarReport( position)) {	// if this isn't a similar report
			unassignedReports.Enqueue( position);
		}
	}

	/// <summary>
	/// Reports being handled count as well, so sightings close to the same place do not send extra
	/// officers.
	/// </summary>
	bool isSimilarReport( Vector3 position) {	// checks if this location is near another report
		foreach( Vector3 report in unassignedReports) {	// check all unassigned reports
			if( Vector3.Distance( position, report) <= similarReportDistance) {
				return true;
			}
		}
		foreach( Vector3 report in assignedReports) {	// check all assigned reports
			if( Vector3.Distance( position, report) <= similarReportDistance) {
				return true;
			}
		}
		return false;
	}

	public void taskDone( Vector3 report) {	// removes a report from the assigned list
		// Removes the first matching entry and does nothing if it is not present; the match needs
		// an exact Vector3 equal to the report handed out.
		assignedReports.Remove( report);
	}
}
