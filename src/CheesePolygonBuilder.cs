/*
 * Collects an outer contour and its holes, then build() wraps them in a CheesePolygon that keeps
 * this same hole list.
 */
using System.Collections.Generic;

public class CheesePolygonBuilder {
    private Contour contour;
    private List<Contour> holes;

    public CheesePolygonBuilder(Contour contour) {
        this.contour = contour;
        holes = new List<Contour>();
    }
    public Contour getContour() {
        return contour;
    }
    public void addHole(Contour hole) {
        holes.Add(hole);
    }
    public CheesePolygon build() {
        return new CheesePolygon(contour, holes);
    }
}
