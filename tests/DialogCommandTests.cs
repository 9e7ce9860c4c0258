/*
 * Executes dialog commands with a TestDialogWindow as parameter and checks the result they leave
 * on both the view model and the window.
 */
using Dialog.Dialogs.ErrorDialog;
using Dialog.Dialogs.UpdateDialog;

using Xunit;

namespace Dialog.Tests
{
    public class DialogCommandTests
    {
        [Fact]
        public void ErrorDialogOkClosesWithTrue()
        {
            var viewModel = new ErrorDialogViewModel("Error", "Something failed");
            var window = new TestDialogWindow();

            Assert.True(viewModel.OkCommand.CanExecute(null));
            viewModel.OkCommand.Execute(window);

            Assert.True(viewModel.DialogResult);
            // The command gets the window as its parameter and sets the window's DialogResult as
            // well as its own.
            Assert.True(window.DialogResult);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UpdateDialogYesAndNoGiveTheirAnswer(bool yes)
        {
            var viewModel = new UpdateDialogViewModel("Update", "New version", true);
            var window = new TestDialogWindow();

            (yes ? viewModel.YesCommand : viewModel.NoCommand).Execute(window);

            Assert.Equal(yes, viewModel.DialogResult);
            // The window's result is true for both answers; yes or no is carried only by the view
            // model's DialogResult.
            Assert.True(window.DialogResult);
        }
    }
}
