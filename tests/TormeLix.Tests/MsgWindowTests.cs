/*
 * Checks that MsgWindowManager's delegates fill whichever dialog view model was constructed last,
 * including its texts, alignment, button count and callbacks.
 */
using SetupUICommonStylesLib.Common;
using SetupUICommonStylesLib.MsgWindows;
using Xunit;

namespace TormeLix.Tests
{
    public class MsgWindowTests
    {
        [Fact]
        public void PromptFilledThroughManagerGetsTextsButtonsAndCallbacks()
        {
            PromptWindowViewModel prompt = new PromptWindowViewModel();
            bool okCalled = false;
            bool cancelCalled = false;

            // With two buttons, ButtonGroup becomes 2 and the alignment passed in, Left, reaches
            // HAlignet.
            MsgWindowManager.createWindowRL("Title", "Message", "No", "Yes", () => cancelCalled = true, () => okCalled = true, "Left");
            Assert.Equal(new object[] { "Title", "Message", "No", "Yes", "Left", 2 },
                new object[] { prompt.Title, prompt.Message, prompt.CancelText, prompt.OkText, prompt.HAlignet, prompt.ButtonGroup });
            prompt.PrimaryButtonCommand();
            prompt.SecondaryButtonCommand();
            Assert.True(okCalled && cancelCalled);

            // One button: no cancel text, and a null callback keeps the earlier one.
            MsgWindowManager.createWindowM("Title 2", "Message 2", "OK", null);
            Assert.Equal(1, prompt.ButtonGroup);
            Assert.Null(prompt.CancelText);
            // The one-button call passes no alignment, and the Left set earlier does not carry
            // over.
            Assert.Equal("Center", prompt.HAlignet);
            okCalled = false;
            // PrimaryButtonCommand still runs the OK callback from the two-button call, because
            // null was passed this time.
            prompt.PrimaryButtonCommand();
            Assert.True(okCalled);
        }

        [Fact]
        public void LastDialogViewModelMadeReceivesTheCalls()
        {
            PromptWindowViewModel prompt = new PromptWindowViewModel();
            WarningWindowWithImageViewModel warning = new WarningWindowWithImageViewModel();

            // Warning was constructed after prompt, so the delegates now point at warning. Prompt
            // keeps its constructed values: a null title and two buttons.
            MsgWindowManager.createWindowM("Warning", "Message", "OK", null);

            Assert.Equal("Warning", warning.Title);
            Assert.Equal(1, warning.ButtonGroup);
            Assert.Null(prompt.Title);
            Assert.Equal(2, prompt.ButtonGroup);
        }
    }
}
