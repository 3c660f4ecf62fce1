/*
 * Tests of the card catalogue and the download records built on it: DownloadManager reads the
 * catalogue on Awake and answers lookups by index and by name, the download records add up bytes
 * and progress across files, cards and packages, and Config prefixes, writes and reads local
 * files. LoadCatalogue waits up to ten frames for the catalogue to be read.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CatalogueTests : EngineTest
{
    DownloadManager LoadCatalogue()
    {
        DownloadManager dm = Make<DownloadManager>();
        Assert.True(Engine.StepUntil(() => dm.ConfigReaded, 10));
        return dm;
    }

    [Fact]
    public void J1_catalogue_is_read_at_awake_and_looked_up_by_index_and_name()
    {
        DownloadManager dm = LoadCatalogue();
        Assert.Equal(100, dm.arcardData.Count);
        // Entry 22 is AnimalC55, found as a file URL under the streaming assets folder.
        Assert.Equal("file://" + Application.streamingAssetsPath + "/AnimalC55.assetbundle", dm.GetArcardDownloadPathByIndex(22));
        Assert.Equal("AnimalC55", dm.GetArcardDownloadNameByIndex(22));
        Assert.Equal("动物C", dm.GetArcardDownloadChineseNameByIndex(22));
        Assert.Equal("AnimalC", dm.GetArcardDownloadEnglishNameByIndex(22));
        Assert.Equal("动物C：占位卡片的介绍。", dm.GetArcardDownloadDescriptionByIndex(22));
        Assert.Equal(dm.GetArcardDownloadPathByIndex(99), dm.GetArcardDownloadPathByName("VehicleT55"));
        Assert.Equal("蔬菜A", dm.GetArcardDownloadChineseNameByName("VegetableA55"));
        Assert.Equal("PetB", dm.GetArcardDownloadEnglishNameByName("PetB55"));
        // This lookup is given the Chinese name, while the typed lookups above take the catalogue
        // name.
        Assert.Equal(ArcardType.Animal2, dm.GetArcardDownloadByName("宠物B").type);
        Assert.True(dm.AllArcardDownloadComplete());
        // Out of range and unknown names give empty text.
        Assert.Equal(string.Empty, dm.GetArcardDownloadNameByIndex(100));
        Assert.Equal(string.Empty, dm.GetArcardDownloadPathByName("nothing"));
        Assert.Null(dm.GetArcardDownloadByName("nothing"));
        // A second manager destroys itself and the first stays the instance.
        DownloadManager second = Make<DownloadManager>();
        Engine.Step();
        // Unity's == with null reports the destroyed second manager as null.
        Assert.True(second == null);
        Assert.Same(dm, DownloadManager.instance);
    }

    [Fact]
    public void J4_download_records_track_progress_completion_reset_and_clear()
    {
        DownloadFileVo file = new DownloadFileVo { totalBytes = 200 };
        Assert.False(file.DownloadCompleted);
        file.LoadedBytes = 50;
        Assert.True(file.loadedChange);
        // 50 of 200 bytes gives 0.25.
        Assert.Equal(0.25f, file.Progress);
        file.LoadedBytes = 200;
        Assert.True(file.DownloadCompleted);
        file.Clear();
        Assert.Equal(0, file.LoadedBytes);
        // Clear keeps the total and drops only the loaded count.
        Assert.Equal(200, file.totalBytes);
        file.Reset();
        Assert.Equal(0f, file.Progress);
        file.localUrl = "/data/a.assetbundle";
        Assert.Equal("file:///data/a.assetbundle", file.fileLocalUrl);

        VRCardDownloadVo card = new VRCardDownloadVo();
        card.data.totalBytes = 100;
        card.data.LoadedBytes = 100;
        card.icon.totalBytes = 100;
        // Data 100 of 100 and icon 0 of 100 give 100 of 200, 0.5.
        Assert.Equal(0.5f, card.Progress);
        Assert.Equal(100, card.LoadedBytes);
        Assert.Equal(200, card.TotalBytes);
        Assert.True(card.Read);
        VRCardDownloadVo empty = new VRCardDownloadVo();
        VRCardPackageDownloadVo package = new VRCardPackageDownloadVo();
        package.downloads.Add(card);
        package.downloads.Add(empty);
        // 0.25 is the mean of the two cards' progress, 0.5 and 0, not the byte ratio 100 of 200.
        Assert.Equal(0.25f, package.Progress);
        // Without icons the first card is complete, 1, and the mean with the empty card's 0 is
        // 0.5.
        Assert.Equal(0.5f, package.NoIconProgress);
        Assert.Equal(200, package.TotalBytes);
        Assert.False(package.Read);
        Assert.Equal(2, package.DownloadCount());
        // A card with no bytes to load doesn't hold the package back from completion.
        Assert.True(package.DownloadCompleted);
        package.loading = true;
        package.Clear();
        Assert.Equal(0, package.LoadedBytes);
        package.Reset();
        Assert.False(package.loading);
        Assert.Equal(0, package.TotalBytes);
    }

    [Fact]
    public void J5_config_files_are_written_read_and_prefixed()
    {
        Assert.Equal("file:///data/x.txt", Config.AddFilePrefix("/data/x.txt"));
        Assert.Equal("file:///C:/x.txt", Config.AddFilePrefix("C:/x.txt"));
        string path = Path.Combine(dataDir, "cfg.txt");
        Assert.Null(Config.ReadLocalCfg(path));
        Assert.Null(Config.ReadLocalCfgLines(path));
        Config.WriteLocalCfg(path, "first");
        // Without the flag a missing file is not created.
        Assert.False(File.Exists(path));
        Config.WriteLocalCfg(path, "one\ntwo", true);
        Assert.Equal(new[] { "one", "two" }, Config.ReadLocalCfgLines(path));
        Config.WriteLocalCfg(path, "new", true);
        // With the flag an existing file is replaced whole.
        Assert.Equal("new", Config.ReadLocalCfg(path));
        Config.WriteLocalCfg(path, "n");
        // Without the flag an existing file is still overwritten.
        Assert.Equal("n", Config.ReadLocalCfg(path));
        Assert.EndsWith("/StreamingAssets/JsonBuilding.txt", Config.LOCAL_CFG_PATH);
    }
}
