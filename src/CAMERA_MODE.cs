// The follow modes, in the order of Camera_SM's first states
public enum CAMERA_MODE
{
	NORMAL = 0,
	VERTICAL,
	BACKWARD,
	CUSTOM,
	PIVOT
}
