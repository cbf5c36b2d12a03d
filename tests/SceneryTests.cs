/*
 * Checks the level-scene scenery scripts: random obstacles along the track, cubes chained into a
 * road with a line along their edges, a trigger that starts a looping mover and a rotation, and
 * parallax and particle sorting. Each test adds its objects through Scenes.extra before Load(2),
 * so they are built after the standard level objects.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	[Fact]
	public void RandomObstaclesFillTheTrackAndEachKindStandsAtItsHeight()
	{
		string[] kinds = { "SmallTreeObs", "TriangleBush", "TentBrownObs", "FenceObs", "HayObj" };
		Scenes.extra = () => {
			TitleScene.Obj("HillBehindGrassLand", null, 0f, -2f);
			RandomObs obs = TitleScene.Obj("RandomObs").AddComponent<RandomObs>();
			obs.groundPosY = -6.2f;
			// Obstacles are spaced 0.0625 apart along x. Up to Scenes.FinishX, which is 6, that
			// gives 6 / 0.0625 = 96 spots, from 0 through 5.9375.
			obs.obsOffset = 0.0625f;
			obs.obsCollection = kinds.Select(k => Host.Prefab(() => new GameObject(k))).ToArray();
		};
		Load(2);
		// These are the expected world heights, in the same order as kinds. TriangleBush is
		// expected at groundPosY minus 1.5, which is -7.7.
		float[] heights = { -3.2f, -6.2f - 1.5f, -10f, -7.7f, -7f };
		Transform[] clones = ((Transform[])Object.FindObjectsOfType(typeof(Transform))).Where(t => kinds.Contains(t.name.Replace("(Clone)", ""))).ToArray();
		Assert.Equal(96, clones.Length);
		for (int k = 0; k < kinds.Length; k++) {
			Transform[] ofKind = clones.Where(t => t.name == kinds[k] + "(Clone)").ToArray();
			Assert.NotEmpty(ofKind);
			Assert.All(ofKind, t => Near(heights[k], t.position.y));
			// Only the small tree is parented to HillBehindGrassLand.
			Assert.All(ofKind, t => Assert.Equal(k == 0, t.parent != null && t.parent.name == "HillBehindGrassLand"));
		}
		Assert.All(clones, t => Assert.Equal(10f, t.position.z));
		Assert.Equal(Enumerable.Range(0, 96).Select(i => i * 0.0625f), clones.Select(t => t.position.x).OrderBy(x => x));
	}

	[Fact]
	public void CubesChainFromStartToEndAndTheRoadLineRunsAlongTheirEdges()
	{
		Scenes.extra = () => {
			GameObject road = TitleScene.Obj("Road");
			CubeGrouper grouper = road.AddComponent<CubeGrouper>();
			road.AddComponent<LineRenderer>();
			road.AddComponent<RoadRenderer>();
			// The cubes are created out of order on purpose, so the chain must sort them. The
			// 180-degree cube at 1.1 must be left out of the chain.
			foreach (float x in new[] { 2f, 0f, 1.1f, 3f, 1f }) {
				GameObject cube = TitleScene.Obj("Cube" + x, road.transform, x, -8f);
				cube.AddComponent<BoxCollider>();
				cube.AddComponent<Renderer>();
				if (x == 1.1f) cube.transform.eulerAngles = new Vector3(0, 0, 180);
				if (x == 0f) grouper.colStartObj = cube.GetComponent<BoxCollider>();
				if (x == 3f) grouper.colEndObj = cube.GetComponent<BoxCollider>();
			}
		};
		Load(2);
		CubeGrouper g = Find<CubeGrouper>();
		// Chained cubes are renamed "name - index" from the start cube to the end cube.
		Assert.Equal(new[] { "Cube0 - 0", "Cube1 - 1", "Cube2 - 2", "Cube3 - 3" }, g.listAllCubes.Select(c => c.name));
		// Each unit cube adds its left edge, at x minus 0.5, and the last cube also adds its right
		// edge, giving five points for four cubes.
		Assert.Equal(new[] { -0.5f, 0.5f, 1.5f, 2.5f, 3.5f }, Find<LineRenderer>().positions.Select(p => (float)System.Math.Round(p.x, 3)));
		// The renderers of chained cubes are switched off, while the cube left out keeps its own.
		Assert.All(g.listAllCubes, c => Assert.False(c.renderer.enabled));
		Assert.True(GameObject.Find("Cube1.1").renderer.enabled);
	}

	[Fact]
	public void TheFirstColliderInATriggerStartsTheLoopingMoverAndTheRotation()
	{
		Scenes.extra = () => {
			GameObject trap = TitleScene.Obj("Trap", null, 2f, 0f);
			trap.AddComponent<BoxCollider>().isTrigger = true;
			GameObject mover = TitleScene.Obj("Mover", null, 0f, 5f);
			trap.AddComponent<Trigger>().targetGameObjectForMessage = mover;
			MoveWithLoop loop = mover.AddComponent<MoveWithLoop>();
			loop.target = TitleScene.Obj("MoverTarget", null, 5f, 3f);
			loop.leftRightTrigger = loop.upDownTrigger = true;
			loop.movementSpeed = 1f;
			SimpleRotation spin = mover.AddComponent<SimpleRotation>();
			spin.rotationSpeed = 90f;
			spin.endAngle = 45f;
		};
		Load(2);
		Host.Run(1f);
		// Nothing moves before the bike reaches the trap at x 2.
		Assert.Equal(new Vector3(0f, 5f, 0f), Pos("Mover"));
		Ride(0.4f);
		// At least three bike colliders enter the trap, but only the first one has to start the
		// mover.
		Assert.True(Host.log.Count(l => l == "front wheel" || l == "rear wheel" || l == "body") >= 3);
		// At speed 1 the mover goes to the target at (5, 3) and back to its start at (0, 5), and
		// the checks allow a 0.35 error.
		Host.Run(0.7f);
		Near(5f, Pos("Mover").x, 0.35f);
		Near(3f, Pos("Mover").y, 0.35f);
		Host.Run(1f);
		Near(0f, Pos("Mover").x, 0.35f);
		Near(5f, Pos("Mover").y, 0.35f);
		Host.Run(1f);
		Near(5f, Pos("Mover").x, 0.35f);
		// The rotation stops near endAngle instead of spinning on.
		Near(46f, GameObject.Find("Mover").transform.eulerAngles.z, 1f);
	}

	[Fact]
	public void ParallaxLayersFollowTheCameraAtTheirSpeedAndParticlesSortAtFifteen()
	{
		Scenes.extra = () => {
			TitleScene.Obj("Hills", null, 0f, 2f).AddComponent<Parallaxing>().moveSpeed = 0.5f;
			GameObject dust = TitleScene.Obj("Dust");
			dust.AddComponent<ParticleSystem>();
			dust.AddComponent<Renderer>();
			dust.AddComponent<SortLayerSetter>();
		};
		Load(2);
		Ride(0.5f);
		// The layer's x follows the camera's x times moveSpeed, here 0.5, while its y stays fixed.
		Near(Camera.main.transform.position.x * 0.5f, Pos("Hills").x, 0.06f);
		Assert.True(Pos("Hills").x > 1f);
		Assert.Equal(2f, Pos("Hills").y);
		Assert.Equal(15, GameObject.Find("Dust").renderer.sortingOrder);
	}
}
