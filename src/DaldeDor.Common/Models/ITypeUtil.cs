namespace DaldeDor.Common.Models;

public interface ITypeUtil
{
    /// <summary>
    /// The domain that a message was sent from.
    /// </summary>
    int GetSendSW(object message);
}

/// <summary>
/// Has no members, so implementing it adds no requirement.
/// </summary>
public interface IPostProcessor
{
}
