/*
 * Moves the object one unit along +z when the "Up" button is pressed. A press while idle records
 * the start and end points and zeroes the timer. Move then runs each frame until the timer reaches
 * 1 and returns the object to idle, so presses during a move are ignored.
 */
using UnityEngine;

public class SlerpMover : MonoBehaviour {

    private Vector3 _startPos;
    private Vector3 _destination;
    private Vector3 _moveDirection;

    private float _moveTimer;

    private CurrentState _currentState;

	// Update is called once per frame
	void Update () {
        switch (_currentState)
        {
            case CurrentState.idle:
                if (Input.GetButtonDown("Up"))
                {
                    _moveDirection = Vector3.forward;
                    _startPos = transform.position;
                    _destination = new Vector3(_startPos.x, _startPos.y, _startPos.z + 1);
                    _currentState = CurrentState.moving;
                    _moveTimer = 0;
                }
                break;
            case CurrentState.moving:
                Move();
                break;
        }

    }

    enum CurrentState
    {
        idle,
        moving,
        finished,
    }

    private void SetToIdleState()
    {
        _currentState = CurrentState.idle;
    }

    private void Move()
    {
        _moveTimer += Time.deltaTime;
        // The timer is the interpolation factor, so at 60 frames per second a move takes about 60
        // frames. Vector3.Slerp clamps the factor at 1, so the last frame lands on the
        // destination.
        transform.position = Vector3.Slerp(_startPos, _destination, _moveTimer);
        if(_moveTimer >= 1) { SetToIdleState(); }
    }
}
