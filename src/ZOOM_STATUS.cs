
/// <summary>
/// Zoom direction states; an uninitialized value reads as NONE.
/// </summary>
internal enum ZOOM_STATUS
{
	NONE,
	ZOOM_IN,
	ZOOM_OUT,
	STOP
}
