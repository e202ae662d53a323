using UnityEngine;

// The placeholder level: the level models are art the project lacks, so every LevelData.model is
// served this one, a straight road over water from the Start marker to the Finish about 100 m on.
public static class LevelBuild
{
	public static void build()
	{
		GameObject level = Build.obj("PlaceholderLevel");
		Transform t = level.transform;

		for (int i = 0; i < 3; i++) {
			Build.box(Build.part("Road", t, new Vector3(0f, -0.5f, 10f + 40f * i)), new Vector3(8f, 1f, 40f));
		}
		Build.box(Build.obj("Water", t, new Vector3(0f, -4f, 50f)), new Vector3(400f, 2f, 400f), true);
		Build.obj("Start", t, new Vector3(0f, 0.6f, 0f));
		for (int i = 0; i < 3; i++)
			Build.obj("TimePlace", t, new Vector3(5.5f, 0f, 15f + 30f * i));
		Build.box(Build.obj("Checkpoint", t, new Vector3(0f, 1.5f, 50f)), new Vector3(8f, 4f, 1f), true);
		Build.box(Build.part("Leaf", t, new Vector3(1.2f, 1f, 30f)), new Vector3(1f, 2f, 1f), true);

		GameObject platform = Build.part("Platform", t, new Vector3(-8f, -0.25f, 40f));
		platform.tag = "Platform";
		Build.box(platform, new Vector3(4f, 0.5f, 4f));
		platform.AddComponent<Rigidbody>().isKinematic = true;
		PlatformRV2 prv = platform.AddComponent<PlatformRV2>();
		prv.axe = PlatformRV2.Axe.Y;
		prv.from = 0f;
		prv.to = 1f;
		prv.time = 2f;

		GameObject stone = Build.part("Stone", t, new Vector3(3.2f, 0.5f, 60f));
		Build.box(stone, Vector3.one);
		stone.AddComponent<Rigidbody>().mass = 50f;
		stone.AddComponent<Stone>();

		Build.box(Build.obj("Finish", t, new Vector3(0f, 1.5f, 100f)), new Vector3(8f, 4f, 1f), true);

		foreach (LevelData ld in Globals.levels)
			EngineHost.RegisterResource("Levels/" + ld.model, level);
	}
}
