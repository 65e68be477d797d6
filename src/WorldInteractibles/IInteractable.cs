public interface IInteractable
{
    void Interact(float essence);
}
