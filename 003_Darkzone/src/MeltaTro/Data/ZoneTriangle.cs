namespace MeltaTro.Data
{

	using global::BelsaNex.ClientUnity.Data;
	
	public class ZoneTriangle : GameData
	{
		public ZoneTriangle(string type, string subtype) : base(type, subtype)
		{}

		/// <summary>
		/// Base type and subtype are set first; a null mold throws here, so use the explicit cast
		/// when the input may be null.
		/// </summary>
		public ZoneTriangle (BelsaNex.ClientUnity.Data.ZoneTriangleMold mold) :
			this(mold.type, mold.subtype)
		{
			// Corners are copied as given, with no winding or degeneracy check.
			X1 = mold.x1;
			Y1 = mold.y1;
			X2 = mold.x2;
			Y2 = mold.y2;
			X3 = mold.x3;
			Y3 = mold.y3;
		}

		/// <summary>
		/// Triangle X1 vertex position
		/// </summary>
		public int X1 { get; set; }

		/// <summary>
		/// Triangle Y1 vertex position
		/// </summary>
		public int Y1 { get; set; }

		/// <summary>
		/// Triangle X2 vertex position
		/// </summary>
		public int X2 { get; set; }

		/// <summary>
		/// Triangle Y2 vertex position
		/// </summary>
		public int Y2 { get; set; }

		/// <summary>
		/// Triangle X3 vertex position
		/// </summary>
		public int X3 { get; set; }

		/// <summary>
		/// Triangle Y3 vertex position
		/// </summary>
		public int Y3 { get; set; }
		
		public static explicit operator ZoneTriangle(BelsaNex.ClientUnity.Data.ZoneTriangleMold mold)
		{
			if(mold == null) return null;

			return new ZoneTriangle(mold);
		}
	}
}
