/*
 * Declares two enumerations for classifying a pair of lines and a point's side of a line.
 */
namespace Base
{
    public enum LINE_CLASSIFICATION
    {
        COLLINEAR,
        LINES_INTERSECT,
        SEGMENTS_INTERSECT,
        A_BISECTS_B,
        B_BISECTS_A,
        PARALELL,
    }

    public enum POINT_CLASSIFICATION
    {
        ON_LINE,
        LEFT_SIDE,
        RIGHT_SIDE,
    }
}
