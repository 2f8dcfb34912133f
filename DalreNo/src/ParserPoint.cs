/*
 * Turns one XML point element on a brick into an array of FeaturePoints that share one feature
 * kind and one direction. Any missing attribute falls back to a default: "0" for male, type, x, y,
 * z and the direction parts, and 1 for grid_x and grid_y. The position is rotated half a turn
 * about the up axis. grid_x or grid_y above 1 copies the point into a row spaced 2 units apart and
 * centred on that position.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;
using XLua;
public class ParserPoint
{
	[NonSerialized]
	private static __XLua_Gen_Delegate17 __Hotfix0_Parser;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	/// <summary>
	/// grid_x and grid_y go through int.Parse, so a non-integer value throws FormatException.
	/// Coordinates use the invariant culture, so "1.5" parses the same in every locale.
	/// </summary>
	public static FeaturePoint[] Parser(XmlElement point, Brick brick)
	{
		__XLua_Gen_Delegate17 @__Hotfix0_Parser = ParserPoint.__Hotfix0_Parser;
		if (@__Hotfix0_Parser != null)
		{
			return @__Hotfix0_Parser(point, brick);
		}
		string male = point.HasAttribute("male") ? point.GetAttribute("male") : "0";
		string type = point.HasAttribute("type") ? point.GetAttribute("type") : "0";
		string x = ((!point.HasAttribute("x")) ? "0" : point.GetAttribute("x"));
		string y = ((!point.HasAttribute("y")) ? "0" : point.GetAttribute("y"));
		string z = ((!point.HasAttribute("z")) ? "0" : point.GetAttribute("z"));
		if (point.HasAttribute("length"))
		{
			point.GetAttribute("length");
		}
		int gridX = ((!point.HasAttribute("grid_x")) ? 1 : int.Parse(point.GetAttribute("grid_x")));
		int gridY = ((!point.HasAttribute("grid_y")) ? 1 : int.Parse(point.GetAttribute("grid_y")));
		string dirX = ((!point.HasAttribute("dir_x")) ? "0" : point.GetAttribute("dir_x"));
		string dirY = ((!point.HasAttribute("dir_y")) ? "0" : point.GetAttribute("dir_y"));
		string dirZ = ((!point.HasAttribute("dir_z")) ? "0" : point.GetAttribute("dir_z"));
		// Pin is the fallback. male "1" with type "0" gives Pin and with type "3" gives Axle. male
		// "0" with type "0" gives PinHolder and with type "3" gives AxleHolder. Any other pair
		// stays Pin, and the matches are exact strings, so "1.0" is not "1".
		FeaturePoint.Feature feature = FeaturePoint.Feature.Pin;
		if (male.Equals("1"))
		{
			if (type.Equals("0"))
			{
				feature = FeaturePoint.Feature.Pin;
			}
			else if (type.Equals("3"))
			{
				feature = FeaturePoint.Feature.Axle;
			}
		}
		else if (male.Equals("0"))
		{
			if (type.Equals("0"))
			{
				feature = FeaturePoint.Feature.PinHolder;
			}
			else if (type.Equals("3"))
			{
				feature = FeaturePoint.Feature.AxleHolder;
			}
		}
		Vector3 originPosition = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), float.Parse(z, CultureInfo.InvariantCulture)) * 1f;
		// A 180° turn about Y negates x and z: (1, 2, 3) becomes (-1, 2, -3). The direction is not
		// rotated.
		originPosition = Quaternion.AngleAxis(180f, Vector3.up) * originPosition;
		// This is a string test, so "0.0" does not trigger the default. An all-"0" direction
		// becomes (0, 1, 0).
		if (dirX == "0" && dirY == "0" && dirZ == "0")
		{
			dirY = "1";
		}
		Vector3 direction = new Vector3(float.Parse(dirX, CultureInfo.InvariantCulture), float.Parse(dirY, CultureInfo.InvariantCulture), float.Parse(dirZ, CultureInfo.InvariantCulture));
		// Zero or negative grid values also lead here and produce one point.
		if (gridX <= 1 && gridY <= 1)
		{
			FeaturePoint featurePoint = new FeaturePoint(brick);
			featurePoint.feature = feature;
			featurePoint.position = originPosition;
			featurePoint.direction = direction;
			return new FeaturePoint[1] { featurePoint };
		}
		// When grid_x is above 1 it wins and grid_y is ignored. A dir_x of exactly "1" or "-1"
		// lays the row along Z; any other value lays it along X.
		if (gridX > 1)
		{
			if (dirX.Equals("1") || dirX.Equals("-1"))
			{
				FeaturePoint[] pointsAlongZ = new FeaturePoint[gridX];
				// Both branches centre the row. With 3 points the start moves back 2×1, giving
				// offsets -2, 0 and +2. With 4 points it moves back 2×1.5, giving -3, -1, +1 and
				// +3. For an odd count, integer gridX/2 equals (gridX-1)/2, so the two branches
				// give the same result.
				if (gridX % 2 == 1)
				{
					originPosition -= new Vector3(0f, 0f, 2f) * (gridX / 2);
					for (int i = 0; i < gridX; i++)
					{
						FeaturePoint featurePoint = new FeaturePoint(brick);
						featurePoint.feature = feature;
						featurePoint.position = originPosition + new Vector3(0f, 0f, 2f) * i;
						featurePoint.direction = direction;
						pointsAlongZ[i] = featurePoint;
					}
				}
				else
				{
					originPosition -= new Vector3(0f, 0f, 2f) * (((float)gridX - 1f) / 2f);
					for (int i = 0; i < gridX; i++)
					{
						FeaturePoint featurePoint = new FeaturePoint(brick);
						featurePoint.feature = feature;
						featurePoint.position = originPosition + new Vector3(0f, 0f, 2f) * i;
						featurePoint.direction = direction;
						pointsAlongZ[i] = featurePoint;
					}
				}
				return pointsAlongZ;
			}
			FeaturePoint[] pointsAlongX = new FeaturePoint[gridX];
			if (gridX % 2 == 1)
			{
				originPosition -= new Vector3(2f, 0f, 0f) * (gridX / 2);
				for (int i = 0; i < gridX; i++)
				{
					FeaturePoint featurePoint = new FeaturePoint(brick);
					featurePoint.feature = feature;
					featurePoint.position = originPosition + new Vector3(2f, 0f, 0f) * i;
					featurePoint.direction = direction;
					pointsAlongX[i] = featurePoint;
				}
			}
			else
			{
				originPosition -= new Vector3(2f, 0f, 0f) * (((float)gridX - 1f) / 2f);
				for (int i = 0; i < gridX; i++)
				{
					FeaturePoint featurePoint = new FeaturePoint(brick);
					featurePoint.feature = feature;
					featurePoint.position = originPosition + new Vector3(2f, 0f, 0f) * i;
					featurePoint.direction = direction;
					pointsAlongX[i] = featurePoint;
				}
			}
			return pointsAlongX;
		}
		// Reached only when grid_x is at most 1 and grid_y is above 1. A dir_y of "1" or "-1" lays
		// the row along Z, and anything else lays it along Y.
		if (dirY.Equals("1") || dirY.Equals("-1"))
		{
			FeaturePoint[] pointsAlongZ = new FeaturePoint[gridY];
			if (gridY % 2 == 1)
			{
				originPosition -= new Vector3(0f, 0f, 2f) * (gridY / 2);
				for (int i = 0; i < gridY; i++)
				{
					FeaturePoint featurePoint = new FeaturePoint(brick);
					featurePoint.feature = feature;
					featurePoint.position = originPosition + new Vector3(0f, 0f, 2f) * i;
					featurePoint.direction = direction;
					pointsAlongZ[i] = featurePoint;
				}
			}
			else
			{
				originPosition -= new Vector3(0f, 0f, 2f) * ((float)(gridY - 1) / 2f);
				for (int i = 0; i < gridY; i++)
				{
					FeaturePoint featurePoint = new FeaturePoint(brick);
					featurePoint.feature = feature;
					featurePoint.position = originPosition + new Vector3(0f, 0f, 2f) * i;
					featurePoint.direction = direction;
					pointsAlongZ[i] = featurePoint;
				}
			}
			return pointsAlongZ;
		}
		FeaturePoint[] pointsAlongY = new FeaturePoint[gridY];
		if (gridY % 2 == 1)
		{
			originPosition -= new Vector3(0f, 2f, 0f) * (gridY / 2);
			for (int i = 0; i < gridY; i++)
			{
				FeaturePoint featurePoint = new FeaturePoint(brick);
				featurePoint.feature = feature;
				featurePoint.position = originPosition + new Vector3(0f, 2f, 0f) * i;
				featurePoint.direction = direction;
				pointsAlongY[i] = featurePoint;
			}
		}
		else
		{
			originPosition -= new Vector3(0f, 2f, 0f) * (((float)gridY - 1f) / 2f);
			for (int i = 0; i < gridY; i++)
			{
				FeaturePoint featurePoint = new FeaturePoint(brick);
				featurePoint.feature = feature;
				featurePoint.position = originPosition + new Vector3(0f, 2f, 0f) * i;
				featurePoint.direction = direction;
				pointsAlongY[i] = featurePoint;
			}
		}
		return pointsAlongY;
	}
	public ParserPoint()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = ParserPoint._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
