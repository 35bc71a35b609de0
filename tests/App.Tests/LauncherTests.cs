using System.IO;
using UnityEngine;
using Xunit;

namespace App.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// The start component runs the launch tasks in order; the first failed one stops
        /// the launch with its code and no later task starts.
        /// </summary>
        [Fact]
        public void LaunchStopsAtTheFirstFailedTaskWithItsCode()
        {
            using (TestHost host = new TestHost())
            {
                // An installed runtime package, but the shipped version file is gone: the unpack
                // task (the second) fails when it reads it.
                Directory.CreateDirectory(Path.Combine(host.Data, "runtime/package"));
                File.WriteAllText(Path.Combine(host.Data, "runtime/package/version.txt"), "1.0.0");
                File.Delete(Path.Combine(host.Package, "version.txt"));

                host.StartApp();
                Assert.True(host.RunUntil(() => host.Log.Contains("@Launcher error!!"), 100));
                host.Frames(10);

                Assert.Contains("[LoadingLayer] tips: 正在初始化", host.Log);
                Assert.Contains("@Launcher error!! code:2,", host.Log);
                Assert.DoesNotContain("正在检查更新", host.Log);
                Assert.DoesNotContain("Launcher End!!!!", host.Log);
                Assert.NotNull(GameObject.Find("Launcher"));
            }
        }
    }
}
