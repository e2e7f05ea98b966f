// Plain stand-in for NGUI's BetterList: a list whose length is read as `size`.
using System.Collections.Generic;

public class BetterList<T> : List<T>
{
	public int size { get { return Count; } }
}
