/*
 * Offers two click handlers that reset the Tango exchange-rate cache and the Tango reward-card
 * cache, one cache per click.
 */
using System;
using CymeVik.Business.Rewards;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Summary description for SystemConfiguration_Controls_SystemTools
/// </summary>
public partial class SystemConfiguration_Controls_SystemTools : BaseUserControl
{

    protected void ClearTangoExchangeRateCache_Click(object sender, EventArgs e)
    {
        ExchangeRateCache.Reset();
    }

    protected void ClearTangoRewardCardCache_Click(object sender, EventArgs e)
    {
        RewardCardCache.Reset();
    }
}
