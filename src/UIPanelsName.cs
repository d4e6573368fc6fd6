public enum UIPanelsName
{
    waitingToStartPanel,
    ingamePanel,
    oneMoreChancepanel,
    gameoverPanel
}
