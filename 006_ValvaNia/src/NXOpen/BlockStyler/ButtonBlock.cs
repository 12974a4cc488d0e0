/*
 * Button block that carries a callback receiving the clicked block.
 */
using System;

namespace NXOpen.BlockStyler
{
    internal class ButtonBlock
    {
        public Action<ButtonBlock> ButtonClicked { get; internal set; }
    }
}
