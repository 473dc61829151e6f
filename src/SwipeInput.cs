using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton class to handle swiping input
/// </summary>
public class SwipeInput : SingletonBehaviour<SwipeInput>
{
	public enum Direction
	{
		Up,
		Down,
		Right,
		Left
	}

	public static System.Action<Direction> OnSwipe;

	private Vector2 m_lastPos;
	private Coroutine m_swipeRoutine;
	private bool wasDown;



	private void Update()
	{
		bool isDown = Input.GetMouseButton( 0 );

		//Only detect swipes when first tapping down
		if ( !wasDown )
		{
			if ( isDown )
			{
				m_lastPos = Input.mousePosition;
				StopRoutine( m_swipeRoutine );
				m_swipeRoutine = StartCoroutine( CheckForSwipe() );
			}
		}

		//Stop the Coroutine when releasing the finger
		if ( wasDown && !isDown )
		{
			StopRoutine( m_swipeRoutine );
		}

		wasDown = isDown;
	}

	void StopRoutine( Coroutine routine )
	{
		if ( routine != null )
			StopCoroutine( routine );
	}

	//Checks the velocity of the swipe to determine which direction to notify of
	IEnumerator CheckForSwipe()
	{
		// While held, this fires OnSwipe once, as soon as the pointer is more than 10 pixels from
		// the press point.
		while ( true )
		{
			if ( OnSwipe != null )
			{
				// Measured from the press position, so a move of (30, -12) has length about 32 and
				// reports Right.
				Vector2 deltaMove = ( Vector2 ) Input.mousePosition - m_lastPos;

				//Notify that a valid swipe has been made - if distance requirement has been met
				if ( ( ( Vector2 ) Input.mousePosition - m_lastPos ).magnitude > 10 )
				{
					// Ties between the axes go to the vertical branch, and with zero y there a
					// Down is reported.
					if ( Mathf.Abs( deltaMove.x ) > Mathf.Abs( deltaMove.y ) )
					{
						//Right
						if ( deltaMove.x > 0 )
							OnSwipe( Direction.Right );
						//Left
						else
							OnSwipe( Direction.Left );
					}
					else
					{
						//Up
						if ( deltaMove.y > 0 )
							OnSwipe( Direction.Up );
						//Down
						else
							OnSwipe( Direction.Down );
					}
					yield break;
				}
			}

			yield return null;
		}
	}
}
