/*
 * Converts points between degree longitude/latitude pairs and several planar grids, and formats
 * degrees as text. Vsk is a local plane scaled from a sphere of radius VskR. The Jtsk pair passes
 * through ellipsoidal Cartesian coordinates, a fixed rotation and shift, and an oblique conic
 * projection. The Utm pair evaluates power series around the meridian l0. All methods are static
 * and share only the constants, so no call order is needed; overloads taking udtPoint, PointF or
 * WGS unpack into the double versions, with x as longitude and y as latitude.
 */
using System;
using System.Drawing;
using static Common.CommonObjects;

namespace Common
{
	/// <summary>
	/// Summary description for Souradnice.
	/// </summary>
	public static class Souradnice
	{
		// Elipsoidizace
		private const double VskR = 6378000; // Lokalni polomer Zeme z vyrezu
		// Konstanty souradnic S-JTSK
		private const double alfa = 1.000597498372;
		private const double k = 0.9965924867;
		private const double A = 6377397.155;
		private const double FI0 = 49.5;
		private const double n = 0.9799247046;
		private const double S0 = 78.5;
		private const double R0 = 1298039.0046;
		private const double Uq = 59.711860247;
		private const double lambda0 = 42.5;
		private const double e = 0.081696831;
		private const double E2 = 0.006674372195442561;
		private const double D2R = Math.PI / 180.0;
		private const double R2D = 180.0 / Math.PI;
		private const double U0 = 49.45995729;
		// konstanty pro souradnice UTM, ITRF72 elipsoid
		private const double a = 6378137;
		private const double b = 6356752.3;
		private const double e2 = 0.00669438002290;
		private const double ee2 = 0.0067394967755;
		private const double e4 = 4.48147238910026e-05;
		private const double e6 = 3.00006792347707e-07;
		private const double k0 = 0.9996013;
		private const double FE = 500000;
		private const double FN = 0;
		private const double l0 = 0.2617993877991494;
		private const double fi0 = 0;


		/// <summary>
		/// Mutable coordinate pair; throughout this class x holds longitude or the first grid
		/// coordinate, and y holds latitude or the second.
		/// </summary>
		public class udtPoint
		{
			public double x;
			public double y;

			public udtPoint(double px, double py)
			{
				x = px;
				y = py;
			}
			public udtPoint(PointF p)
			{
				x = p.X;
				y = p.Y;
			}
			/// <summary>
			/// Returns a new shifted point and leaves this one unchanged.
			/// </summary>
			public udtPoint AddPoint(double px, double py)
			{
				return new udtPoint(x + px, y + py);
			}
			/// <summary>
			/// The getter builds a new WGS from x and y on each read, so edits to the returned
			/// object do not flow back; the setter copies value.x and value.y in.
			/// </summary>
			public WGS Wgs
			{
				set
				{
					x = value.x;
					y = value.y;
				}
				get
				{
					return new WGS(x, y);
				}
			}

		}
		/// <summary>
		/// Degrees, minutes and seconds stored as magnitudes, with the sign kept separately in Zone
		/// as -1 or 1.
		/// </summary>
		public class udtDeg3
		{
			public int Deg, Min;
			public double Sec;
			public int Zone;

			public udtDeg3()
			{
			}
			public udtDeg3(int D, int M, double S, int Z)
			{
				Deg = D; Min = M; Sec = S; Zone = Z;
			}
			/// <summary>
			/// Example: -14.5125 gives Zone -1 and Deg 14; the fraction 0.5125 becomes 1845
			/// seconds, which splits into Min 30 and Sec 45.
			/// </summary>
			public static udtDeg3 FromDouble(double degree)
			{
				double Sekundy = 0.0;
				udtDeg3 mydeg3 = new udtDeg3();
				if (degree < 0)
					mydeg3.Zone = -1;
				else
					mydeg3.Zone = 1;
				mydeg3.Deg = (int)Math.Abs(degree);
				Sekundy = (Math.Abs(degree) - (int)Math.Abs(degree)) * 3600;
				mydeg3.Min = (int)(Sekundy / 60);
				mydeg3.Sec = Sekundy - ((int)(Sekundy / 60) * 60);

				return mydeg3;
			}
			/// <summary>
			/// Reassembles the signed value; for the example above it returns -(14 + 30/60 +
			/// 45/3600) = -14.5125.
			/// </summary>
			public double GetDouble()
			{
				return Zone * ( Deg + Min / 60.0 + Sec / 3600.0 );
			}
		}
		/// <summary>
		/// Formats the magnitude as two-digit degrees, a separator character, minutes followed by
		/// ', and seconds rounded to whole digits followed by ''. The suffix is E for zero or
		/// positive values and W for negative ones.
		/// </summary>
		public static string Wgs2Long( double dGeo )
		{
			udtDeg3 Deg3 = udtDeg3.FromDouble( dGeo );
			string Ofsx;
			if( dGeo >= 0 )
				Ofsx = "E";
			else
				Ofsx = "W";

			return

				string.Format( "{0:00}", Deg3.Deg ) + Convert.ToChar( 176 ) +
				string.Format( "{0:00}'", Deg3.Min ) +
				string.Format( "{0:00}''", Deg3.Sec ) + Ofsx;
		}
		/// <summary>
		/// Same layout as Wgs2Long, but the suffix is N for zero or positive values and S for
		/// negative ones.
		/// </summary>
		public static string Wgs2Lat( double dGeo )
		{
			udtDeg3 Deg3 = udtDeg3.FromDouble( dGeo );
			string Ofsx;
			if( dGeo >= 0 )
				Ofsx = "N";
			else
				Ofsx = "S";

			return
				string.Format( "{0:00}", Deg3.Deg ) + Convert.ToChar( 176 ) +
				string.Format( "{0:00}'", Deg3.Min ) +
				string.Format( "{0:00}''", Deg3.Sec ) + Ofsx;
		}
		public static udtPoint Wgs2Vsk( udtPoint MyPoint )
		{
			return Wgs2Vsk( MyPoint.x, MyPoint.y );
		}
		/// <summary>
		/// Treats the earth locally as a sphere: y is the latitude in radians times VskR, and x is
		/// the longitude arc shrunk by cos(latitude). Example: longitude 1° at latitude 60° gives x
		/// ≈ 111317 × 0.5 ≈ 55658 and y ≈ 6678999.
		/// </summary>
		public static udtPoint Wgs2Vsk( double dX, double dY )
		{
			double u2 = dY * Math.PI / 180;
			return new udtPoint( dX * Math.PI / 180 * VskR * Math.Cos( u2 ), u2 * VskR );
		}

		/// <summary>
		/// Same formula, but the results are narrowed to float.
		/// </summary>
		public static PointF Wgs2Vsk( PointF MyPoint )
		{
			double u2 = MyPoint.Y * Math.PI / 180;
			return new PointF( (float)( MyPoint.X * Math.PI / 180 * VskR * Math.Cos( u2 ) ), (float)( u2 * VskR ) );
		}
		/// <summary>
		/// Inverse of Wgs2Vsk. Latitude is recovered first, because the x scale depends on its
		/// cosine.
		/// </summary>
		public static PointF Vsk2Wgs( PointF MyPoint )
		{
			double u2 = MyPoint.Y / VskR;
			return new PointF( (float)( MyPoint.X * 180 / Math.PI / VskR / Math.Cos( u2 ) ), (float)( u2 * 180 / Math.PI ) );
		}
		public static udtPoint Vsk2Wgs( udtPoint MyPoint )
		{
			return Vsk2Wgs( MyPoint.x, MyPoint.y );
		}
		public static udtPoint Vsk2Wgs( double dX, double dY )
		{
			double u2 = dY / VskR;
			return new udtPoint(
				dX * 180 / Math.PI / VskR / Math.Cos( u2 ),
				u2 * 180 / Math.PI );
		}
		/// <summary>
		/// Runs the double version and narrows the result to float.
		/// </summary>
		public static PointF Wgs2Jtsk( PointF Wgs )
		{
			udtPoint udt = Wgs2Jtsk( Wgs.X, Wgs.Y );
			return new PointF( (float)udt.x, (float)udt.y );
		}
		public static udtPoint Wgs2Jtsk( udtPoint MyPoint )
		{
			return Wgs2Jtsk( MyPoint.x, MyPoint.y );
		}
		/// <summary>
		/// Converts a longitude/latitude pair in degrees into the S-JTSK grid. It goes through
		/// ellipsoidal Cartesian coordinates, a fixed rotation and shift, and an iterative return
		/// to geographic coordinates. It then maps onto a sphere and an oblique cone, and converts
		/// from polar to rectangular coordinates.
		/// </summary>
		public static udtPoint Wgs2Jtsk( double dX, double dY )
		{
			//Geografickno souradnice na Besselove elipsoidu 		
			double h = 0;
			double u1 = 0;
			// u1 is the prime-vertical radius for latitude dY on the ellipsoid defined by A and
			// E2.
			u1 = A / Math.Sqrt( 1 - E2 * Math.Pow( Math.Sin( dY * D2R ), 2 ) );
			//Pozmena souradnic na prostorove 
			double u2 = ( u1 + h ) * Math.Cos( dY * D2R ) * Math.Cos( dX * D2R );
			double u3 = ( u1 + h ) * Math.Cos( dY * D2R ) * Math.Sin( dX * D2R );
			// u2 to u4 are Cartesian coordinates with the height h fixed at 0; the next three
			// lines apply a small fixed rotation, scaling and shift to them.
			double u4 = ( h + u1 * ( 1 - E2 ) ) * Math.Sin( dY * D2R );

			//Prostorove souradnice natocene a posunute dle pulmetrickeho systemu
			double u5 = ( u2 + 0.0000250 * u3 - 0.00000383 * u4 ) * ( 1 - 0.00000739 ) - 574.4;
			double u6 = ( -0.0000250 * u2 + u3 + 0.00003162 * u4 ) * ( 1 - 0.00000739 ) - 119.4;
			double u7 = ( 0.00000383 * u2 - 0.00003162 * u3 + u4 ) * ( 1 - 0.00000739 ) - 421.6;

			//Zpetny prevod na zemepisne souradnice	(S-JTSK/05)	
			double u8 = Math.Atan( u6 / u5 ) * R2D + 17.666593166;
			// u9 is the distance from the polar axis, and u10 is the first latitude estimate in
			// radians.
			double u9 = Math.Sqrt( u5 * u5 + u6 * u6 );
			double u10 = Math.Atan( u7 / ( u9 * ( 1 - E2 ) ) );

			dY = Math.Atan( ( u7 + u1 * E2 * Math.Sin( u10 ) ) / u9 );
			// Repeats until two successive latitude estimates differ by no more than 1e-10, with
			// u10 holding the previous estimate.
			while( Math.Abs( dY - u10 ) > 0.0000000001 )
			{
				u10 = dY;
				u1 = A / Math.Sqrt( 1 - E2 * Math.Pow( Math.Sin( dY * D2R ), 2 ) ) + h;
				dY = Math.Atan( ( u7 + u1 * E2 * Math.Sin( u10 ) ) / u9 );
			}

			dY = dY * R2D;
			dX = u8;
			// u11 is the latitude carried onto the sphere, with alfa as the exponent of the
			// ellipsoid term.
			double u11 = 2 * R2D * ( Math.Atan( 1.003419164147307 * Math.Pow( Math.Tan( dY * D2R / 2 + Math.PI / 4 ) * Math.Pow( ( 1 - e * Math.Sin( dY * D2R ) ) / ( 1 + e * Math.Sin( dY * D2R ) ), 0.0408484155 ), alfa ) ) - Math.PI / 4 );
			// u12 is the longitude distance from lambda0, scaled by alfa.
			double u12 = alfa * ( lambda0 - dX );
			// u13 and u14 are the latitude and longitude in a frame rotated about the pole angle
			// Uq.
			double u13 = R2D * Math.Asin( Math.Sin( Uq * D2R ) * Math.Sin( u11 * D2R ) + Math.Cos( Uq * D2R ) * Math.Cos( u11 * D2R ) * Math.Cos( u12 * D2R ) );
			double u14 = R2D * Math.Asin( Math.Cos( u11 * D2R ) * Math.Sin( u12 * D2R ) / Math.Cos( u13 * D2R ) );
			double u15 = n * u14;
			// Cone radius: at u13 = S0 the ratio is 1 and u16 equals R0, and it changes as u13
			// moves away from S0; u15 is the cone angle, u14 scaled by n.
			double u16 = R0 * Math.Pow( Math.Tan( S0 * D2R / 2 + Math.PI / 4 ) / Math.Tan( u13 * D2R / 2 + Math.PI / 4 ), n );
			double ni = u16 * Math.Sin( u15 * D2R );
			double ei = u16 * Math.Cos( u15 * D2R );
			//Zaporne, posunuto do pulmetricky PZ
			ei = -( ei + 14 );
			// Both values are negated and shifted by fixed amounts, then returned as (ni, ei), so
			// x comes from the sine term.
			ni = -( ni - 2 );
			return new udtPoint( ni, ei );
		}
		public static udtPoint Jtsk2Wgs( udtPoint MyPoint )
		{
			return Jtsk2Wgs( MyPoint.x, MyPoint.y );
		}

		/// <summary>
		/// Inverse direction: undoes the shift and sign, recovers polar coordinates on the cone,
		/// and rotates back to the sphere. It estimates the ellipsoid latitude with a polynomial,
		/// then runs the Cartesian transform in reverse and iterates back to latitude. The local n
		/// hides the class constant, which is why it is written Souradnice.n below.
		/// </summary>
		public static udtPoint Jtsk2Wgs( double dX, double dY )
		{
			double n, m, v, sum, result1, result2, result3, result4, result5, result6, result7;
			double h = 0;
			n = -( dY - 14 + 110 );
			m = -( dX + 2 + 9 );

			// q and fi are the polar radius and angle; dividing fi by the cone constant gives the
			// angle before projection.
			double q = Math.Sqrt( n * n + m * m );

			double ei = ( q - R0 ) / 100000;

			double fi = R2D * Math.Atan( m / n );

			double fiTilda = fi / Souradnice.n;

			// Inverts the cone radius formula; q = R0 yields u5 = S0.
			double u5 = 2 * R2D * ( Math.Atan( Math.Pow( R0 / q, 1 / 0.9799247046 ) * Math.Tan( S0 * D2R / 2 + Math.PI / 4 ) ) - Math.PI / 4 );

			// u6 is the latitude after rotating back about Uq; u7 is its offset from U0 and feeds
			// the polynomial below.
			double u6 = R2D * ( Math.Asin( Math.Sin( Uq * D2R ) * Math.Sin( D2R * u5 ) - Math.Cos( Uq * D2R ) * Math.Cos( D2R * u5 ) * Math.Cos( D2R * fiTilda ) ) );
			double u7 = u6 - U0;

			double bet = R2D * Math.Asin( Math.Cos( u5 * D2R ) * Math.Sin( fiTilda * D2R ) / Math.Cos( u6 * D2R ) );
			// Undoes the alfa scaling and the fixed longitude offset that Wgs2Jtsk adds.
			double lambda = lambda0 - bet * ( 1 / alfa ) - 17.666593166;
			// The ellipsoid latitude comes from a polynomial in u7 around FI0 instead of inverting
			// the u11 formula iteratively.
			double rB = FI0 + 1.00141602279 * u7 - 8.687150417E-05 * ( u7 * u7 ) + 1.670197873E-07 * Math.Pow( u7, 3 ) + 1.175089E-08 * Math.Pow( u7, 4 );

			//Zpetne pocitani prevodu souradnic
			//Vypocet zemepisnych souradnic na krivkovem (Besselovu) elipsoudu
			v = A / Math.Sqrt( 1 - E2 * Math.Pow( Math.Sin( rB * D2R ), 2 ) );
			//Transformace pravouhle prostorovych souradnic
			result1 = ( v + h ) * Math.Cos( rB * D2R ) * Math.Cos( lambda * D2R );
			result2 = ( v + h ) * Math.Cos( rB * D2R ) * Math.Sin( lambda * D2R );
			result3 = ( h + v * ( 1 - E2 ) ) * Math.Sin( rB * D2R );
			//Posunuti a natoceni systemu
			result4 = ( result1 - 0.0000250 * result2 + 0.00000383 * result3 ) * ( 1 + 0.00000739 ) + 574.4;
			// The reverse of the Wgs2Jtsk transform: the rotation terms have opposite signs and
			// the offsets are added instead of subtracted.
			result5 = ( 0.0000250 * result1 + result2 - 0.00003162 * result3 ) * ( 1 + 0.00000739 ) + 119.4;
			result6 = ( -0.00000383 * result1 + 0.00003162 * result2 + result3 ) * ( 1 + 0.00000739 ) + 421.6;
			//Zpetny prevod na zemepisne souradnice (WGS-84)
			lambda = Math.Atan( result5 / result4 ) * R2D;
			sum = Math.Sqrt( result4 * result4 + result5 * result5 );
			result7 = Math.Atan( result6 / ( sum * ( 1 - E2 ) ) );
			rB = Math.Atan( ( result6 + v * E2 * Math.Sin( result7 ) ) / sum );

			// The same convergence loop as in Wgs2Jtsk, stopping when successive estimates differ
			// by at most 1e-10.
			while( Math.Abs( rB - result7 ) > 0.0000000001 )
			{
				result7 = rB;
				v = A / Math.Sqrt( 1 - E2 * Math.Pow( Math.Sin( rB * D2R ), 2 ) );
				rB = Math.Atan( ( result6 + v * E2 * Math.Sin( result7 ) ) / sum );
			}
			rB = rB * R2D;

			// Returns (longitude, latitude) in degrees.
			return new udtPoint( lambda, rB );
		}
		public static udtPoint Wgs2Utm( udtPoint MyPoint )
		{
			return Wgs2Utm( MyPoint.x, MyPoint.y );
		}

		public static udtPoint Wgs2Utm( WGS Wgs )
		{
			return Wgs2Utm( Wgs.x, Wgs.y );
		}
		/// <summary>
		/// Projects degrees to grid metres with power series in rx, the longitude distance from l0
		/// scaled by cos(latitude).
		/// </summary>
		public static udtPoint Wgs2Utm( double dX, double dY )
		{
			double L, P;
			// These locals hide the class constants. Since fi0 is 0, the false-northing branch is
			// never taken and FN stays 0.
			double FE, FN;
			double fi0 = 0;

			// convert to rad
			L = dX * Math.PI / 180;
			P = dY * Math.PI / 180;

			//delta y & x
			// FN - the false northing
			FN = 0;
			if( fi0 != 0 )
				FN = a * ( 0 - 0.00251460707284452321 * Math.Sin( 2 * fi0 ) + 0.00000263904662023028 * Math.Sin( 4 * fi0 ) - 0.00000000341804613677 * Math.Sin( 6 * fi0 ) );

			//delta x
			// FE - the false eastening
			FE = 500000;


			// temporary vars
			double rx, ry, rxl, rxr, rxm, rvxr, rrxm;
			rx = ( L - l0 ) * Math.Cos( P );

			rvxr = Math.Tan( P ) * Math.Tan( P );

			// ry is the prime-vertical radius on the ellipsoid defined by a and e2.
			ry = a / Math.Sqrt( 1 - e2 * Math.Sin( P ) * Math.Sin( P ) );

			rxr = ee2 * Math.Cos( P ) * Math.Cos( P );

			// rxm is the meridian arc length from the equator, given as a sine series in the
			// latitude.
			rxm = a * ( 0.998324298444585 * P - 0.00251460707284452321 * Math.Sin( 2 * P ) + 0.00000263904662023028 * Math.Sin( 4 * P ) - 0.00000000341804613677 * Math.Sin( 6 * P ) );


			rrxm = Math.Pow( rx, 5 ) / 120 * ( 5 - 18 * rvxr + rvxr * rvxr + 72 * rxr - 0.390890812979 );


			//Y [m] ~ DX
			rxl = rx;
			double rx3 = rx * rx * rx / 6 * ( 1 - rvxr + rxr );
			// The easting is FE plus k0 times the odd-power terms. A point with longitude exactly
			// l0 has rx = 0 and gets an easting of exactly 500000.
			dX = FE + k0 * ry * ( rxl + rx3 + rrxm );

			//X [m] ~ DY
			rxl = rx * rx / 2;
			double rx4 = Math.Pow( rx, 4 ) / 24 * ( 5 - rvxr + 9 * rxr + 4 * ( rxr * rxr ) );
			double rx6 = Math.Pow( rx, 6 ) / 720 * ( 61 - 58 * rvxr + rvxr * rvxr + 600 * rxr - 2.224033935915 );
			// The northing holds the even-power terms. On the meridian l0 it reduces to k0 × rxm,
			// and because FN is 0, negative latitudes give negative northings.
			dY = FN + k0 * ( rxm - FN + ry * Math.Tan( P ) * ( rxl + rx4 + rx6 ) );

			return new udtPoint( dX, dY );
		}
		public static udtPoint Utm2Wgs( udtPoint MyPoint )
		{
			return Utm2Wgs( MyPoint.x, MyPoint.y );
		}
		/// <summary>
		/// Inverse of Wgs2Utm. It finds the foot-point latitude from the northing, then corrects
		/// longitude and latitude with series in the normalised easting.
		/// </summary>
		public static udtPoint Utm2Wgs( double dX, double dY )
		{
			double n;
			// temporary vars
			double tmp_B, tmp_c, np, z, tmp_lat;
			double t1, t2, t5, t6, t9;
			double FE, FN;
			double fi0 = 0;

			FN = 0;
			if( fi0 != 0 )
				FN = a * ( 0 - 0.00251460707284452321 * Math.Sin( 2 * fi0 ) + 0.00000263904662023028 * Math.Sin( 4 * fi0 ) - 0.00000000341804613677 * Math.Sin( 6 * fi0 ) );

			FE = 500000;

			//n = (a-b)/(a+b);
			n = ( 1 - Math.Sqrt( 0.9933056199771 ) ) / ( 1 + Math.Sqrt( 0.9933056199771 ) );

			// Removes k0 from the northing; z is that distance divided by a fixed radius, and
			// tmp_lat is the foot-point latitude from the sine series.
			np = FN + ( dY - FN ) / k0;
			z = np / 6367449.145908451;
			tmp_lat = z + ( 1.5 * n - 0.84375 * Math.Pow( n, 3 ) )
						* Math.Sin( 2 * z ) + ( 1.3125 * n * n - 1.71875 * Math.Pow( n, 4 ) ) * Math.Sin( 4 * z )
						+ ( 1.5729166666666667 ) * Math.Pow( n, 3 ) * Math.Sin( 6 * z )
						+ ( 2.142578125 ) * Math.Pow( n, 4 ) * Math.Sin( 8 * z );

			// tmp_B and tmp_c are the prime-vertical and meridian radii at the foot-point
			// latitude.
			tmp_B = a / Math.Sqrt( 1 - e2 * Math.Sin( tmp_lat ) * Math.Sin( tmp_lat ) );
			tmp_c = 6335439.327083881 / Math.Pow( ( 1 - e2 * Math.Sin( tmp_lat ) * Math.Sin( tmp_lat ) ), 1.5 );

			t1 = Math.Tan( tmp_lat ) * Math.Tan( tmp_lat );
			t2 = ee2 * Math.Cos( tmp_lat ) * Math.Cos( tmp_lat );

			// t7 is the easting offset from FE, normalised by tmp_B and k0; the longitude is l0
			// plus the series divided by cos(tmp_lat).
			double t7 = ( dX - FE ) / ( tmp_B * k0 );
			double tmp_eta = t7;
			double t3 = -( 1 + 2 * t1 + t2 ) * Math.Pow( t7, 3 ) / 6;
			double t4 = ( 5 - 2 * t2 + 28 * t1 - 3 * t2 * t2 + 8 * ee2 + 24 * t1 * t1 ) * Math.Pow( t7, 5 ) / 120;
			t7 = l0 + ( tmp_eta + t3 + t4 ) / Math.Cos( tmp_lat );

			t1 = Math.Tan( tmp_lat ) * Math.Tan( tmp_lat );
			t2 = ee2 * Math.Cos( tmp_lat ) * Math.Cos( tmp_lat );
			t3 = ( dX - FE ) / ( tmp_B * k0 );
			t4 = t3 * t3 / 2;
			t5 = -( 5 + 3 * t1 + 10 * t2 - 4 * t2 * t2 - 9 * ee2 ) * Math.Pow( t3, 4 ) / 24;
			t6 = ( 61 + 90 * t1 + 298 * t2 + 45 * t1 * t1 - 252 * ee2 - 3 * t2 * t2 ) * Math.Pow( t3, 6 ) / 720;
			// The latitude is the foot-point latitude minus a correction built from the even
			// powers of the normalised easting.
			t9 = tmp_lat - tmp_B * Math.Tan( tmp_lat ) / tmp_c * ( t4 + t5 + t6 );

			// Converts both values from radians to degrees and returns them as (longitude,
			// latitude).
			t7 = t7 / Math.PI * 180;
			t9 = t9 / Math.PI * 180;
			return new udtPoint( t7, t9 );
		}

		/// <summary>
		/// Projects both points with Wgs2Utm and then measures the straight-line distance, so the
		/// result is in grid metres; the second point is projected here and the first in the next
		/// overload.
		/// </summary>
		public static double DeltaWgs( WGS Wgs, WGS Wgs2 )
		{
			return DeltaWgs( Wgs, Wgs2Utm( Wgs2 ) );
		}

		public static double DeltaWgs( WGS Wgs, udtPoint udt )
		{
			return DeltaWgs( Wgs2Utm( Wgs ), udt );
		}
		public static double DeltaWgs( udtPoint udt1, udtPoint udt2 )
		{
			return Math.Sqrt( ( udt1.x - udt2.x ) * ( udt1.x - udt2.x ) + ( udt1.y - udt2.y ) * ( udt1.y - udt2.y ) );
		}
		/// <summary>
		/// PointF inputs are not projected, so the distance is in whatever units the points already
		/// use.
		/// </summary>
		public static double DeltaWgs( PointF p1, PointF p2 )
		{
			return DeltaWgs( new udtPoint( p1 ), new udtPoint( p2 ) );
		}

	}
}
