using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CryptBox;
using Xunit;

public unsafe class StartTests
{
    [Fact]
    public void StartAsksForANewPasswordAndShowsTheBox()
    {
        string sBox = TestEnv.NewDir("Docs");
        TfrmCryptBox frm = new TfrmCryptBox();
        Module1.SetString(frm.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sBox);
        TestEnv.Answer(TestEnv.Enter("pw1", "pw1"));
        TestEnv.Call(frm, "OnStartUpTimer");
        ListView lv = TestEnv.Get<ListView>(frm, "lvCryptBox");
        Assert.Equal(new[] { "Name", "Size", "Type", "Modified" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text));
        Assert.True(frm.m_SessionKeyValid);
        Assert.True(File.Exists(Path.Combine(sBox, Module1.KEY_FILE)));
        Assert.Equal(new[] { "Docs" }, TestEnv.Rows(frm));
        Assert.True(TestEnv.Get<Timer>(frm, "tmrUpdate").Enabled);
        frm.OnClosedApp();
        frm.Dispose();
    }
}
