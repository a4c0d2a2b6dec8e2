// The pet's own reaction collection (its sleep reaction).
namespace ReactionSystem
{
	public class PLayerReactionCollection : ReactionCollection {
	}
}
