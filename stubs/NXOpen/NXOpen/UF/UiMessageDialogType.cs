// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public enum UiMessageDialogType { UiMessageError, UiMessageWarning, UiMessageInformation, UiMessageQuestion, UF_UI_MESSAGE_QUESTION = UiMessageQuestion }
}
