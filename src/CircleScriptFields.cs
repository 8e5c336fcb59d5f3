using UnityEngine;

/// <summary>
/// The inspector values and running state of CircleScript; the constructor sets the defaults.
/// </summary>
public partial class CircleScript
{
	public float m_Speed;
	public float m_XScale;
	public float m_YScale;
	public bool figure8;
	public bool linkOffsetScalePositiveX;
	public bool linkOffsetScaleNegativeX;
	public bool linkOffsetScalePositiveY;
	public bool linkOffsetScaleNegativeY;
	public float offsetX;
	public float offsetY;

	private float m_2PI;
	private float m_Phase;
	private bool m_Invert;
	private bool running;
	private Vector3 m_Pivot;
	private Vector3 m_PivotOffset;
	private Vector3 originalPosition;
}
