// Does the host's part that the Unity editor would do: the prefabs the game loads with Resources.Load, from blank art.
using UnityEngine;
using UnityEngine.UI;

static class Prefabs
{
	static readonly string[] Bones = { "pony1_body", "pony1_head", "pony1_tail", "pony1_R-bleg3", "pony1_L-bleg3", "pony1_L-fleg2", "pony1_R-fleg1" };
	static readonly string[] Accessories = { "arrowPlayer", "saddle", "specialsaddle", "jetpack", "boothRRear", "shoesRRear", "clown", "feather",
		"hat", "unicorn", "bell", "ribbon", "ribbon1", "ribbon2", "boothLRear", "shoesLRear", "boothLFront", "shoesLFront", "boothRFront", "shoesRFront" };

	public static void Register()
	{
		for (int n = 1; n <= 9; n++) { int k = n; Host.AddPrefab("horses/pony" + k, () => Pony(k)); }
		foreach (string a in Accessories) { string s = a; Host.AddPrefab("accessories/" + s, () => Art(s, null, s, 0.3f)); }
		for (int n = 1; n <= 15; n++) { int k = n; Host.AddPrefab("Levels/Level " + k, () => Level(k)); }
		Host.AddPrefab("UI/ScorePanelSmaller", ScorePanel);
	}

	// An object with a SpriteRenderer showing a blank sprite of that size.
	static GameObject Art(string name, GameObject parent, string sprite, float size)
	{
		GameObject g = Scenes.Obj(name, parent);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite, new Vector2(size, size));
		return g;
	}

	static GameObject Pony(int n)
	{
		GameObject p = Art("pony" + n, null, "pony" + n, 0.6f);
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<CircleCollider2D>().radius = 0.25f;
		p.AddComponent<Animator>();
		p.AddComponent<HorseController>();
		foreach (string b in Bones) Art(b, p, "pony" + n + b.Substring(5), 0.2f);
		return p;
	}

	// Lane i's horse starts at y = -0.44 - (i-1) * 0.5025 (GameManager) with a 0.25 radius; its floor's top is the horse's bottom.
	static float LaneTop(int i)
	{
		return -0.44f - (i - 1) * 0.5025f - 0.25f;
	}

	static GameObject Box(string name, GameObject parent, string tag, int lane, float x, float y, float w, float h, bool trigger)
	{
		GameObject g = Scenes.Obj(name, parent);
		g.tag = tag;
		g.layer = lane > 0 ? LayerMask.NameToLayer("Horse " + lane) : 0;
		g.transform.localPosition = new Vector3(x, y, 0);
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return g;
	}

	static GameObject Pickup(GameObject parent, string tag, float x, float chance)
	{
		GameObject g = Box(tag + "Pickup", parent, tag, 1, x, LaneTop(1) + 0.25f, 0.3f, 0.3f, true);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite(tag.ToLower(), new Vector2(0.3f, 0.3f));
		RandomOccurence r = g.AddComponent<RandomOccurence>();
		r.chance = chance;
		r.rangeX = 0.6f;
		r.rangeY = 0.04f;
		return g;
	}

	// Level n: the finish lies at x = 30 + 5n; floors run far past it for the winner's walk.
	static GameObject Level(int n)
	{
		float finish = 30 + 5 * n;
		GameObject lv = Scenes.Obj("Level " + n, null);
		lv.tag = "Level";
		lv.AddComponent<ScreenSnapping>();
		lv.AddComponent<LevelGenerator>();
		Scenes.Obj("CenterLeft", lv).transform.localPosition = new Vector3(-9, 0, 0);

		GameObject layers = Scenes.Obj("Layers", lv);
		layers.AddComponent<ParallaxBackground>();
		string[] strips = { "Sky", "Hills", "Trees" };
		float[] factors = { 0.9f, 0.6f, 0.3f };
		for (int s = 0; s < strips.Length; s++)
		{
			GameObject tile = Scenes.Obj(strips[s], layers);
			tile.AddComponent<SpriteRenderer>().sprite = new Sprite("level" + n + "_" + strips[s].ToLower(), new Vector2(20, 10));
			tile.AddComponent<ParallaxLayer>().parallaxFactor = factors[s];
			tile.transform.localPosition = new Vector3(0, 2 - s, 0);
		}

		// Per lane, pairs of fences (A and A + 4.6): a jump over A lands just before B unless taken early.
		for (int i = 1; i <= 5; i++)
		{
			float top = LaneTop(i);
			Box("Floor " + i, lv, "Floor", i, 990, top - 0.12f, 2000, 0.2f, false).AddComponent<FloorGizmoVisualizer>();
			for (float a = 8 + (i - 1) * 0.8f; a + 4.6f < finish - 1; a += 12)
				foreach (float x in new[] { a, a + 4.6f })
					Box("Obstacle " + i, lv, "Obstacle", i, x, top + 0.225f, 0.2f, 0.45f, true)
						.AddComponent<SpriteRenderer>().sprite = new Sprite("fence", new Vector2(0.2f, 0.45f));
		}

		// The player's lane: coins, and before each pair an Invincible, before that a Nitro, Energy or Booster.
		string[] specials = { "Nitro", "Energy", "Booster" };
		for (int c = 0; c < 3; c++) Pickup(lv, "Coin", c * 0.6f, 1);
		int k = 0;
		for (float a = 8; a + 4.6f < finish - 1; a += 12, k++)
		{
			Pickup(lv, specials[k % 3], a - 4, 0.9f);
			Pickup(lv, "Invincible", a - 2.5f, 1);
			for (int c = 0; c < 4; c++) Pickup(lv, "Coin", a + 5.6f + c * 0.6f, 1);
		}

		Box("FinishLine", lv, "Finish", 0, finish, -1.4f, 0.5f, 4, true)
			.AddComponent<SpriteRenderer>().sprite = new Sprite("finishline", new Vector2(0.5f, 4));
		return lv;
	}

	static GameObject ScorePanel()
	{
		GameObject p = Scenes.Obj("ScorePanelSmaller", null);
		for (int i = 1; i <= 5; i++) Scenes.Img("star" + i, p, "star");
		Scenes.Img("rankImage", p, null);
		Scenes.Img("ponyThumbnail", p, null);
		Scenes.Img("arrowSelect", p, "arrow");
		Scenes.Txt("pointText", p);
		Scenes.Txt("timeText", p);
		return p;
	}
}
