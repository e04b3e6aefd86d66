/// <summary>
/// Abstract state for an entity_type object; by default messages are reported unhandled and the
/// description is the runtime type name.
/// </summary>
public abstract class State<entity_type> 
{
	public abstract void Enter(entity_type entity);

	public abstract void Execute(entity_type entity, float fTime);

	public abstract void Exit(entity_type entity);

	public virtual string getDescription()
	{
		return GetType().ToString();
	}
	
	public virtual bool OnMessage(entity_type entity, Message msg)
	{
		return false;	
	}
}
