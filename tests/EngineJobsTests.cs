/*
 * Exercises standalone engine scripts one at a time, each on fresh GameObjects stepped by the
 * host. The scripts covered are a launcher that keeps a single moving copy, a projectile that
 * explodes and frees its children, and a self-destroying object. Also covered are a wall mesh
 * built from points, the first-scene data-file renaming and backup, an XML quiz reader, additive
 * int and float variables, and a rotating interaction that returns to its start pose. Private
 * fields are set or read through Wire where a script has no public way in.
 */
using System.IO;
using System.Linq;
using Example;
using MyScripts.GameDesign.Interaction;
using MyScripts.Utilities;
using RaldeFen.Variables;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class EngineJobsTests : EngineTest
    {
        [Fact]
        public void Launcher_KeepsOneLiveCopyMovingAlongZ()
        {
            GameObject ball = Host.Prefab(() => new GameObject("Ball", typeof(Rigidbody)));
            var launcher = new GameObject("Launcher").AddComponent<Launcher>();
            launcher.prefab = ball.GetComponent<Rigidbody>();
            launcher.Speed = 7f;

            // No copy exists after 50 steps, but one does by 70. The launcher's first shot
            // therefore comes between those step counts.
            Host.Step(50);
            Assert.Equal(0, launcher.transform.childCount);
            Host.Step(20);
            Assert.Equal(1, launcher.transform.childCount);
            Rigidbody copy = launcher.transform.GetChild(0).GetComponent<Rigidbody>();
            // The copy's velocity is Speed along z only: 7 gives (0, 0, 7).
            Assert.Equal(new Vector3(0, 0, 7f), copy.velocity);

            Host.Step(200);
            Assert.Equal(1, launcher.transform.childCount);
            // The same instance is still the only child after 200 steps, so the launcher waits
            // while a copy is alive instead of firing again.
            Assert.Same(copy, launcher.transform.GetChild(0).GetComponent<Rigidbody>());

            Object.Destroy(copy.gameObject);
            Host.Step(100);
            Assert.Equal(1, launcher.transform.childCount);
            // Once the live copy is destroyed, a new one is made within 100 steps.
            Assert.NotSame(copy, launcher.transform.GetChild(0).GetComponent<Rigidbody>());
        }

        [Fact]
        public void Projectile_ExplodesReleasesChildrenAndDestroysItself()
        {
            GameObject explosion = Host.Prefab(() => new GameObject("Explosion"));
            var projectile = new GameObject("Projectile").AddComponent<Projectile>();
            projectile.Explosion = explosion;
            projectile.destroy = 1f;
            var trail = new GameObject("Trail");
            trail.transform.SetParent(projectile.transform);

            projectile.SendMessage("OnCollisionEnter", new Collision());
            Host.Step();

            // Unity's overloaded == reports a destroyed object as null, which is why == is used
            // here rather than Assert.Null.
            Assert.True(projectile == null);
            Assert.True(trail != null);
            // The trail outlives the projectile because it was detached before the projectile was
            // destroyed.
            Assert.Null(trail.transform.parent);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Host.Step(70);
            // With destroy set to 1, the explosion clone is gone within 70 further steps.
            Assert.Null(GameObject.Find("Explosion(Clone)"));
        }

        [Fact]
        public void Destroy_RemovesItsObjectAfterTheTime()
        {
            var go = new GameObject("Temporary", typeof(Destroy));
            // At the 60 steps to a second that WalkPauseAndSave counts, the object survives about
            // 1.42 seconds (85 steps) and is gone by about 1.58 seconds (95 steps).
            Host.Step(85);
            Assert.True(go != null);
            Host.Step(10);
            Assert.True(go == null);
        }

        [Fact]
        public void ColliderCreation_BuildsTwoSidedWallSharedByFilterAndCollider()
        {
            var wall = new GameObject("Wall").AddComponent<ColliderCreation>();
            wall.targetPointList = new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 0, 4) };
            wall.wallHeight = 3f;
            wall.Refresh();

            Mesh mesh = wall.GetComponent<MeshFilter>().sharedMesh;
            // Filter and collider share one Mesh instance, so changing the mesh changes both.
            Assert.Same(mesh, wall.GetComponent<MeshCollider>().sharedMesh);
            Assert.Equal(12, mesh.vertices.Length);
            // Thirty indices are five faces of two triangles each, six indices per face.
            Assert.Equal(5 * 6, mesh.triangles.Length);
            Assert.Equal(3f, mesh.vertices.Max(v => v.y));
            // The first face (C-B) and the last (B-C) join the same points wound the other way.
            int[] t = mesh.triangles;
            Vector3[] v = mesh.vertices;
            // The last face's first triangle starts at index Length - 6. Its third vertex matches
            // the first vertex of the first triangle, and its first vertex matches the first
            // triangle's third, which is the reversed winding.
            Assert.Equal(v[t[0]], v[t[t.Length - 4]]);
            Assert.Equal(v[t[2]], v[t[t.Length - 6]]);
        }

        [Fact]
        public void BackupFolderManager_RenamesAndBacksUpOnce()
        {
            // The first file lacks the SP_ marker; the second already has it.
            File.WriteAllText(Path.Combine(DataPath, "0_NS_GraphFlowData.txt"), "flow");
            File.WriteAllText(Path.Combine(DataPath, "1_NS_SP_QuestData.txt"), "quests");
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.First);
            Host.Step(2);

            string backup = Path.Combine(DataPath, "Backup");
            // On loading the first scene, the _NS_ file is renamed to _NS_SP_. Both files are then
            // copied into the Backup folder.
            Assert.True(File.Exists(Path.Combine(DataPath, "0_NS_SP_GraphFlowData.txt")));
            Assert.False(File.Exists(Path.Combine(DataPath, "0_NS_GraphFlowData.txt")));
            Assert.True(File.Exists(Path.Combine(backup, "0_NS_SP_GraphFlowData.txt")));
            Assert.True(File.Exists(Path.Combine(backup, "1_NS_SP_QuestData.txt")));

            File.WriteAllText(Path.Combine(DataPath, "2_NS_GraphFlowData.txt"), "later");
            SceneManager.LoadScene(Scenes.First);
            Host.Step(2);
            Assert.True(File.Exists(Path.Combine(DataPath, "2_NS_GraphFlowData.txt")));
            // A file added after the first load is neither renamed nor backed up on a second load,
            // so both steps run only once.
            Assert.False(File.Exists(Path.Combine(backup, "2_NS_GraphFlowData.txt")));
        }

        [Fact]
        public void XmlUtility_ReadsPagesAndAsks()
        {
            string file = Path.Combine(DataPath, "quiz.xml");
            // Page 2 is an empty self-closed element, yet it still shows up as a page.
            File.WriteAllText(file, "<questions><page id=\"1\"><ask id=\"a\">Who?</ask><ask id=\"b\">Where?</ask></page><page id=\"2\"/></questions>");
            var xml = new GameObject("Xml").AddComponent<XmlUtility>();
            Wire.Set(xml, "_fileName", file);

            xml.Example();

            var questions = (Questions)Wire.Get(xml, "questions");
            Assert.Equal(new[] { 1, 2 }, questions.Pages.Select(p => p.Id));
            // Asks keep their document order within a page.
            Assert.Equal(new[] { "a", "b" }, questions.Pages[0].Asks.Select(a => a.Id));
            Assert.Equal("Where?", questions.Pages[0].Asks[1].Value);
        }

        [Fact]
        public void NumericVariables_AddValuesAndVariables()
        {
            var gold = ScriptableObject.CreateInstance<IntVariable>();
            var bonus = ScriptableObject.CreateInstance<IntVariable>();
            gold.SetValue(10);
            bonus.SetValue(5);
            gold.Add(3);
            gold.Add(bonus);
            // Adding a value and another variable both add to the current value: 10 + 3 + 5 = 18.
            Assert.Equal(18, gold.Value);

            var speed = ScriptableObject.CreateInstance<FloatVariable>();
            speed.Add(1.5f);
            // A variable added to itself doubles: starting from 0, 1.5 becomes 3.
            speed.Add(speed);
            Assert.Equal(3f, speed.Value);
        }

        [Fact]
        public void InteractionCustomRotate_ReachesFinalThenBeginPose()
        {
            var door = new GameObject("Door");
            var rotate = new GameObject("Lever").AddComponent<InteractionCustom_Rotate>();
            Wire.Set(rotate, "_objToRotate", door.transform);
            Wire.Set(rotate, "_rotateBegin", Vector3.zero);
            Wire.Set(rotate, "_rotateFinal", new Vector3(0, 90, 0));

            rotate.ExecuteAction(false);
            Host.StepSeconds(2.1f);
            Assert.True(Quaternion.Angle(door.transform.localRotation, Quaternion.Euler(0, 90, 0)) < 0.5f);

            rotate.ExecuteAction(true);
            Host.StepSeconds(0.1f);
            // Going back is gradual: after 0.1 seconds the rotation is still more than a degree
            // from the begin pose.
            Assert.True(Quaternion.Angle(door.transform.localRotation, Quaternion.identity) > 1f);
            Host.StepSeconds(2f);
            Assert.True(Quaternion.Angle(door.transform.localRotation, Quaternion.identity) < 0.5f);
        }
    }
}
