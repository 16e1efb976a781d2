/*
 * Two enums: an image file format choice and a camera capture-size choice.
 */
using UnityEngine;


public enum AndroidCameraImageFormat {
	JPG,
	PNG
}

public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto,
}
