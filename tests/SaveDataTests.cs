using System.IO;
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void InitCreatesTheSaveFilesAndReadsThemBack()
	{
		Game.ClearData();
		CXMLManager.Init();
		Assert.NotNull(Game.Saved("OptionData.xml"));
		Assert.NotNull(Game.Saved("SaveData.xml"));
		Assert.True(File.Exists(Game.File("_BobData.dat")));

		CXMLManager.m_nCoinValue = 0;
		CXMLManager.m_nTicket = 0;
		CXMLManager.m_strSlotBob = "00000";
		CXMLManager.Init();
		Assert.Equal(100, CXMLManager.GetCoin());
		Assert.Equal(5, CXMLManager.GetTicketNo());
		Assert.Equal("05555", CXMLManager.m_strSlotBob);
	}
}
