/*
 * Reads MainConfig row 7 and parses its text as a ChannelType name such as Normal or AiPai;
 * Enum.Parse throws on any other text.
 */
using System;

namespace Sunny
{
    /// <summary>
    /// 渠道：MainConfig 第 7 行
    /// </summary>
    public static class ChannelMgr
    {
        private const int ChannelConfig = 7;

        public static ChannelType GetChannelType()
        {
            return (ChannelType)Enum.Parse(typeof(ChannelType), Config.Get(ChannelConfig));
        }
    }
}
