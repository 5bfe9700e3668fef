namespace OneClick.Application.Navigation.NavigationPageViewModels.Attachments;

/// <summary>
/// The folders whose files the attachment selection offers.
/// </summary>
public interface IAttachmentSelectionPageViewModelSettings
{
    List<string> AttachmentFolderPaths { get; }
}

public class AttachmentSelectionPageViewModelSettings(List<string> attachmentFolderPaths) : IAttachmentSelectionPageViewModelSettings
{
    public List<string> AttachmentFolderPaths { get; } = attachmentFolderPaths;
}
