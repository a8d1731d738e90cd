/// <summary>
/// Input schemes: classical, touch point, or a joystick on either side.
/// </summary>
public enum ControlType
{
	Classical,
	TouchPoint,
	LeftJoystick,
	RightJoystick
}
