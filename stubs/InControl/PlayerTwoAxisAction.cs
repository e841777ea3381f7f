// Stand-in for the InControl input library's PlayerTwoAxisAction (not the real library): a vector made of four actions of its set.
using UnityEngine;

namespace InControl
{
	public class PlayerTwoAxisAction
	{
		private PlayerAction m_negativeXAction;
		private PlayerAction m_positiveXAction;
		private PlayerAction m_negativeYAction;
		private PlayerAction m_positiveYAction;

		public PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			m_negativeXAction = negativeXAction;
			m_positiveXAction = positiveXAction;
			m_negativeYAction = negativeYAction;
			m_positiveYAction = positiveYAction;
		}

		public float X
		{
			get { return m_positiveXAction.Value - m_negativeXAction.Value; }
		}

		public float Y
		{
			get { return m_positiveYAction.Value - m_negativeYAction.Value; }
		}

		public Vector2 Vector
		{
			get { return new Vector2(X, Y); }
		}
	}
}
