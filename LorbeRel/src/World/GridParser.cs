/*
 * Parses a text level description into a SurfaceGrid. After finding the "LEVEL_n" header, it reads
 * a "SIZE_x_y" line and then one "!" line per row, from the top row down to row 0. Each character
 * after the leading one goes to a tile factory, and non-null tiles are pushed onto a grid filled
 * with land. CreateTile turns direction characters into road tiles.
 */
using LorbeRel.Grip;
using LorbeRel.Entity;
using System.Linq;
using System;

namespace LorbeRel.World
{
	public static class GridParser
	{
		public static string LEVEL = "LEVEL";
		public static string SIZE = "SIZE";
		public static string BORDER = "!";
		public static char LIMITER = '_';
				
		public delegate SurfaceTile CreateSurfaceTileFunction(char p, int i, int j, SurfaceGrid grid);
		public delegate void ParseLevelParametersFunction(string[] lines, ref int currentIndex, Level level);
		
		public static SurfaceGrid ParseGridForLevel(int level, string contentString, CreateSurfaceTileFunction createTileFunction)
		{
			// Splitting uses Environment.NewLine only, so the content must use the platform's line
			// ending.
			string[] lines = contentString.Split(
				new string[] { Environment.NewLine},
				StringSplitOptions.None
			);
			
			
			int currentIndex = 0;
			// The header must match exactly after trimming, for example "LEVEL_3". Otherwise the
			// scan runs to the end and an exception is thrown. The search steps past its starting
			// line, so a header on the first line is taken as it is.
			if (!lines[0].Trim().Equals(LEVEL + "_" + level))
				GetNextLineIndex(lines, LEVEL + "_" + level, ref currentIndex, true);
			if (currentIndex != lines.Length)
			{
				return ParseGridContent(lines, ref currentIndex, createTileFunction);
			}
			else
			{
				throw new Exception(String.Format("Grid parsing failed. {0} , {1}, {2}, {3} ", currentIndex, lines.Length, LEVEL + "_" + level, contentString));
			}
		}
		
		private static SurfaceGrid ParseGridContent(string[] content, ref int index, CreateSurfaceTileFunction createTileFunction)
		{
			// If no SIZE line follows, the index ends past the last line and reading it throws
			// IndexOutOfRangeException.
			GetNextLineIndex(content, SIZE, ref index);

			// For "SIZE_4_3", splitting on '_' gives xSize 4 and ySize 3.
			int xSize = Convert.ToInt32(content[index].Split(LIMITER)[1]);
			int ySize = Convert.ToInt32(content[index].Split(LIMITER)[2]);

			SurfaceGrid grid = new SurfaceGrid(xSize, ySize);

			grid = new SurfaceGrid(xSize, ySize);
			grid.Placer.InitializeSurfaceGrid(Surfaces.Land);
			// The first "!" line found is the top row, j = ySize - 1.
			for (int j = ySize - 1; j >= 0; j--)
			{
				GetNextLineIndex(content, BORDER, ref index);

				for (int i = 0; i < xSize; i++)
				{
					// Character i + 1 is column i, skipping the border character; a row shorter
					// than xSize + 1 characters throws.
					var tile = createTileFunction(content[index][i + 1], i, j, grid);
					if (tile != null)
					{
						grid.Placer.PushTile(tile);
					}
				}
			}
			return grid;
		}

		/// <summary>
		/// Characters found in AlternativeDirectionsCharacter become roads whose ToDirections is
		/// that character's index; all others return null and leave land.
		/// </summary>
		public static SurfaceTile CreateTile(char p, int i, int j, SurfaceGrid grid)
		{
			if (Directions.AlternativeDirectionsCharacter.Contains(p.ToString()))
			{
				var road = new ContentSurfaceTile(new Road()
				{
					ToDirections = Array.IndexOf(Directions.AlternativeDirectionsCharacter, p.ToString()),
					U =  i,
					V =  j
				});

				return road;
			}

			return null;
		}

		public static void GetNextLineIndex(string[] lines, string aString, ref int currentIndex, bool exact = false)
		{
			var index = currentIndex;
			// The currentIndex == index term forces at least one step, so the starting line is
			// never matched. Exact mode compares trimmed lines; otherwise only a prefix must
			// match. Without a match the index stops at lines.Length.
			while ((currentIndex < lines.Length && exact && !lines[currentIndex].Trim().Equals(aString)) || (currentIndex < lines.Length && !exact && !lines[currentIndex].StartsWith(aString)) || currentIndex == index)
			{
				currentIndex++;
			}
		}

	}
}
