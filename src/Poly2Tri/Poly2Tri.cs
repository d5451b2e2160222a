/*
 * Point-order results and triangulation modes; DTSweep is the only algorithm listed.
 */
namespace Poly2Tri
{
    public enum Orientation 
    {
        CW, CCW, Collinear
    }
    
    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
    
    public enum TriangulationAlgorithm
    {
        DTSweep
    }
}
