/*
 * Moves the object around an ellipse centred on where it starts, optionally as a figure eight, and
 * draws a cross gizmo showing the ellipse's radii. Start records the pivot and picks a starting
 * angle from the link flags. Update advances the angle and places the object relative to the
 * pivot. OnDrawGizmos sets offsetX and offsetY, which Update adds to the position.
 */
using UnityEngine;

[System.Serializable]
public partial class CircleScript: MonoBehaviour {
	public CircleScript() {
		m_Speed = 1;
		m_XScale = 1;
		m_YScale = 1;
		// A full turn in radians, used as the wrap point in figure-eight mode.
		m_2PI = Mathf.PI * 2f;
	}
	public virtual void Start() {
		m_Pivot = this .transform.position;
		originalPosition = this .transform.position;
		running = true;
		// The angle is about 3π/2, π/2 or π. For example, 4.71 gives sin ≈ -1, so x starts at
		// pivot.x - XScale + offsetX. With offsetX = +XScale, that puts the object at the pivot.
		// The negative-Y flag is not checked here, so it falls through to 0.
		if ( linkOffsetScalePositiveX ) m_Phase = 4.71f; else if ( linkOffsetScaleNegativeX ) m_Phase = 1.57f; else if ( linkOffsetScalePositiveY ) m_Phase = 3.14f; else m_Phase = 0;
	}
	public virtual void Update() {
		// The centre of the second loop, 2·YScale above the pivot.
		m_PivotOffset = Vector3.up *2*m_YScale;
		m_Phase += m_Speed * Time.deltaTime;
		if ( figure8 ) {
			// Each lap past 2π flips the inversion. Inverted laps run round the upper centre with
			// y mirrored. Both loops meet at pivot.y + YScale.
			if ( ! (m_Phase <= m_2PI) ) {
				m_Invert = !m_Invert;
				m_Phase -= m_2PI;
			}
			if ( !(m_Phase >= 0) ) m_Phase += m_2PI;
		}
		// Resetting to the pivot each frame keeps the sine and cosine terms from adding up across
		// frames.
		this .transform.position = m_Pivot + ( !m_Invert ? Vector3.zero : m_PivotOffset );
		float x = this .transform.position.x + ( Mathf.Sin(m_Phase)*m_XScale + offsetX );
		Vector3 pos = this .transform.position;
		float y;
		Vector3 pos1;
		pos.x = x;
		this .transform.position = pos;
		y = this .transform.position.y + ( Mathf.Cos(m_Phase)*(!m_Invert ? 1 : -1)*m_YScale + offsetY );
		pos1 = this .transform.position;
		pos1.y = y;
		this .transform.position = pos1;
	}
	public virtual void OnDrawGizmos() {
		if ( linkOffsetScalePositiveX ) offsetX = m_XScale; else if ( linkOffsetScaleNegativeX ) offsetX = m_XScale * -1; else offsetX = 0;
		if ( linkOffsetScalePositiveY ) offsetY = m_YScale; else if ( linkOffsetScaleNegativeY ) offsetY = m_YScale * -1; else offsetY = 0;
		// Start sets running, so in play mode the gizmo stays at the recorded start. Otherwise it
		// follows the current position.
		if ( running ) {
			Gizmos.DrawLine(new Vector3(originalPosition.x + offsetX, originalPosition.y+m_YScale + offsetY,originalPosition.z), new Vector3(originalPosition.x + offsetX, originalPosition.y+offsetY,originalPosition.z));
			Gizmos.DrawLine(new Vector3(originalPosition.x + offsetX, originalPosition.y-m_YScale + offsetY,originalPosition.z), new Vector3(originalPosition.x + offsetX, originalPosition.y+offsetY,originalPosition.z));
			Gizmos.DrawLine(new Vector3(originalPosition.x+m_XScale + offsetX, originalPosition.y + offsetY,originalPosition.z), new Vector3(originalPosition.x + offsetX, originalPosition.y+offsetY,originalPosition.z));
			Gizmos.DrawLine(new Vector3(originalPosition.x-m_XScale + offsetX, originalPosition.y + offsetY,originalPosition.z), new Vector3(originalPosition.x + offsetX, originalPosition.y+offsetY,originalPosition.z));
		} else {
			Gizmos.DrawLine(new Vector3(this .transform.position.x + offsetX, this .transform.position.y+m_YScale + offsetY,this .transform.position.z),new Vector3(this .transform.position.x + offsetX,this .transform.position.y+offsetY,this .transform.position.z));
			Gizmos.DrawLine(new Vector3(this .transform.position.x + offsetX , this .transform.position.y-m_YScale + offsetY,this .transform.position.z),new Vector3(this .transform.position.x + offsetX,this .transform.position.y+offsetY,this .transform.position.z));
			Gizmos.DrawLine(new Vector3(this .transform.position.x+m_XScale + offsetX , this .transform.position.y + offsetY,this .transform.position.z),new Vector3(this .transform.position.x + offsetX,this .transform.position.y+offsetY,this .transform.position.z));
			Gizmos.DrawLine(new Vector3(this .transform.position.x-m_XScale + offsetX , this .transform.position.y + offsetY,this .transform.position.z),new Vector3(this .transform.position.x + offsetX,this .transform.position.y+offsetY,this .transform.position.z));
		}
	
	}
}
