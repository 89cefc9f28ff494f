/*
 * Collects CheesePolygons one by one; build() copies them into a SlicedPolygon without re-clipping
 * or nesting checks.
 */
using System.Collections.Generic;
using ClipperLib;

public class SlicedPolygonBuilder {
    private List<CheesePolygon> cheesePolygons = new List<CheesePolygon>();

    public SlicedPolygonBuilder() {
        
    }

    public void addCheesePolygon(CheesePolygon cheesePolygon) {
        cheesePolygons.Add(cheesePolygon);
    }

    public SlicedPolygon build() {
        return new SlicedPolygon(cheesePolygons);
    }
}
