namespace Sandbox
{
    /// <summary>
    /// Ids of the social commands (World.InteractCmd.cmdID). Chat, appraise and flirt are the
    /// talking commands; the others are the ones World.InitInteractCmd defines.
    /// </summary>
    public static class InteractCmd
    {
        public const int chat = 1;
        public const int appraise = 2;
        public const int flirt = 3;
        public const int giveGift = 4;              // 赠送礼物
        public const int giveGift_reject = 5;       // 要求礼物
        public const int establishFriendship = 6;   // 结为好友
        public const int propose = 7;               // 相约
        public const int romanceMove = 8;           // 表白爱意
        public const int confession = 9;            // 求婚
        public const int getCloser = 10;            // 暗恋
        public const int learnSkill = 11;           // 求教
        public const int teachSkill = 12;           // 指点
    }
}
