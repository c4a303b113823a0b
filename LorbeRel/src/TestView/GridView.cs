/*
 * Prints a surface grid to the console, highest V row first so that north is at the top. A cell
 * shows the first character of the first entity's TypeString if the tracer has an entity there.
 * Otherwise it shows the road glyph from DirectionsCharacter indexed by the road's exit mask, a
 * structure's first TypeString character, or a space.
 */
using LorbeRel.Entity;
using LorbeRel.Grip;
using System;

namespace LorbeRel.TestView
{
    public static class GridView
    {
        public static void ShowGrid(ElementGrid<TileStack<SurfaceTile>> grid, EntityTracer entities = null)
        {
            // The border and footer both start with a space, to line up with the one-character row
            // label printed before each row.
            var topBorder = " ";
            var columnFooter = " ";
            for (int u = 0; u < grid.Width; u++)
            {
                topBorder += "=";
                columnFooter += u % 10;
            }
            Console.WriteLine(topBorder);
            for (int v = grid.Height - 1; v >= 0; v--)
            {
                // Row and column labels show only the last digit, so column 12 shows as 2.
                string gridLine = (v % 10).ToString();
                for (int u = 0; u < grid.Width; u++)
                {
                    if (entities == null || !entities.EntitiesOnGrid.ContainsKey(new GridIndex(u, v)))
                    {
                        var t = grid.GetContent(u, v);
                        if (t != null)
                        {

                            if (t is Road)
                            {
                                gridLine += Directions.DirectionsCharacter[((Road)t).ToDirections];
                            }
                            else if (t is Structure)
                            {
                                gridLine += ((Structure)t).TypeString[0];
                            }
                            else
                            {
                                gridLine += " ";
                            }
                        }
                        else
                        {
                            gridLine += " ";
                        }
                    }
                    else
                    {
                        gridLine += entities.EntitiesOnGrid[new GridIndex(u, v)][0].TypeString[0];
                    }
                }
                Console.WriteLine(gridLine + "|");
            }
            Console.WriteLine(columnFooter);
        }
    }
}
