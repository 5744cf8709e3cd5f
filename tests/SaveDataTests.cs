using Xunit;

public class SaveDataTests
{
	[Fact]
	public void InitReadsTheSavedWalletBack()
	{
		Game.ClearData();
		CXMLManager.Init();
		CXMLManager.m_nCoinValue = 0;
		CXMLManager.m_nTicket = 0;
		CXMLManager.m_strSlotBob = "00000";
		CXMLManager.Init();
		Assert.Equal(100, CXMLManager.GetCoin());
		Assert.Equal(5, CXMLManager.GetTicketNo());
		Assert.Equal("05555", CXMLManager.m_strSlotBob);
	}
}
