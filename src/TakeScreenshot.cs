/*
 * Only in the editor, saves a screenshot every two seconds at scale times the screen size. The
 * file is named by the scaled resolution and the current time, with slashes and colons replaced by
 * dashes.
 */
using UnityEngine;
using System;
using System.Collections;

public class TakeScreenshot : MonoBehaviour {
	int screenshotCount = 0;
	public int scale = 1;

	IEnumerator Start() {
		if( Application.isEditor ) {
			while( true ) {
				yield return new WaitForSeconds( 2.0f );
				screenshotCount += 1;
				string screenshotFilename = "screenshot " + Screen.width * scale + " " + Screen.height * scale + " " +
					DateTime.Now.ToString().Replace( "/", "-" ).Replace( ":", "-" ) + ".png";
				
				Application.CaptureScreenshot( screenshotFilename, scale );
			}
		}
	}
}
