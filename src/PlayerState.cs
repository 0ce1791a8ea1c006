/// <summary>
/// Contact callbacks a player state implements for board, ground and collision kinds.
/// </summary>
internal interface PlayerState
{
	void TouchBoard();
	void TouchGround();
	void CollideWithSkatable();
	void CollideWithGrindable();
	void CollideWithNonSkatable();
};
