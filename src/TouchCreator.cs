/// <summary>
/// Maker of fake touches that InputHelper keeps a slot for; nothing calls into it.
/// </summary>
public class TouchCreator
{
}
