/*
 * Deterministic random source for battles. A seeded integer state is advanced by a linear
 * congruential step, and every helper derives from the float Random(), so the same seed replays
 * the same sequence.
 */
using System.IO;
using System;

public class BattleRandom {

	private int seed;

	public StreamWriter writer;

	public int ResetRandomSeed()
	{
		int t=DateTime.Now.Millisecond+this.GetHashCode();
		SetRandomSeed(t);

		return seed;
	}

	public void SetRandomSeed( int seed  )
	{
		this.seed=seed;
	}

	public int GetRandomSeed()
	{
		return seed;
	}

	public float Random(float min, float max )
	{
		return Random()*(max-min)+min;
	}

	public float Random(float max )
	{
		return Random()*max;
	}



	public int RandomInt(int min, int max )
	{
		int result=(int)(Random()*(max - min)) + min;
		return result;
	}

	public int RandomInt(int max )
	{
		return RandomInt(0,max);
	}

	public bool RandomBoolean()
	{
		return Random()<0.5;
	}

	public bool RandomBoolean( float possibility )
	{
		return Random()<possibility;
	}


	public float Random() {
		seed = 214013 * seed + 2531011;
		if(seed==int.MinValue)
		{
			seed++;
		}

		// The division maps the wrapped signed seed into roughly -1..1, and the sign is then
		// dropped.
		float v=seed/(-2.1474836E9f);

		if ( v < 0 ) 
		{
			v=-v;
		}
		// A value within 1e-7 of 1 is pulled down by a further draw of 0.1 to 0.5, and that draw
		// advances the seed again.
		if(1-v< 0.00000010f)
		{
			v-=Random(0.1f,0.5f);
		}

		return v;
	}


	public void ExitWriter() {
		writer.Close();
		writer = null;
	}


}
