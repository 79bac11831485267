// Stand-in for GoKit's spline type, which the game names only as a type (the game declares GoKit's Go* enums itself).
public class GoSpline
{
}
