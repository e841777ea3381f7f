// Stand-in for the Unity engine's Animator (not the real engine): keeps parameters, layer weights, IK and look-at goals; no clips play, so the state hash is 0 unless the host sets one.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}

	public enum HumanBodyBones
	{
		Hips = 0,
		LeftUpperLeg = 1,
		RightUpperLeg = 2,
		LeftLowerLeg = 3,
		RightLowerLeg = 4,
		LeftFoot = 5,
		RightFoot = 6,
		Spine = 7,
		Chest = 8,
		Neck = 9,
		Head = 10,
		LeftShoulder = 11,
		RightShoulder = 12,
		LeftUpperArm = 13,
		RightUpperArm = 14,
		LeftLowerArm = 15,
		RightLowerArm = 16,
		LeftHand = 17,
		RightHand = 18,
		LeftToes = 19,
		RightToes = 20,
		LeftEye = 21,
		RightEye = 22,
		Jaw = 23,
		UpperChest = 54,
		LastBone = 55
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		// Host only: the float parameter that a locomotion clip's forward speed follows (no clips play here).
		public string rootMotionSpeedParameter;
		[NonSerialized] Dictionary<int, float> mv_floats = new Dictionary<int, float>();
		[NonSerialized] Dictionary<int, bool> mv_bools = new Dictionary<int, bool>();
		[NonSerialized] Dictionary<int, float> mv_layerWeights = new Dictionary<int, float>();
		[NonSerialized] Dictionary<int, int> mv_stateHashes = new Dictionary<int, int>();
		[NonSerialized] Dictionary<AvatarIKGoal, Vector3> mv_ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		[NonSerialized] Dictionary<AvatarIKGoal, float> mv_ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
		[NonSerialized] Vector3 mv_lookAtPosition;
		[NonSerialized] float mv_lookAtWeight;

		// CRC-32 of the UTF-8 name, as the engine hashes names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
				{
					crc = ((crc & 1u) != 0u) ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		static T Get<T>(Dictionary<int, T> values, int id)
		{
			T value;
			values.TryGetValue(id, out value);
			return value;
		}

		public void SetBool(int id, bool value) { mv_bools[id] = value; }
		public bool GetBool(int id) { return Get(mv_bools, id); }
		public void SetFloat(int id, float value) { mv_floats[id] = value; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public float GetFloat(int id) { return Get(mv_floats, id); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		// Damped: moves the stored value toward value, covering deltaTime / (dampTime + deltaTime) of the gap.
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			if (dampTime <= 0f)
			{
				SetFloat(id, value);
				return;
			}
			float current = GetFloat(id);
			SetFloat(id, current + (value - current) * (deltaTime / (dampTime + deltaTime)));
		}

		// The base layer weighs 1, other layers 0 until set.
		public void SetLayerWeight(int layerIndex, float weight)
		{
			mv_layerWeights[layerIndex] = weight;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { mv_ikPositions[goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 p; mv_ikPositions.TryGetValue(goal, out p); return p; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { mv_ikPositionWeights[goal] = value; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { float w; mv_ikPositionWeights.TryGetValue(goal, out w); return w; }

		// Only the overall weight is kept; GetLookAtWeight and GetLookAtPosition read the goal back (the engine has no getters).
		public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
		{
			mv_lookAtWeight = weight;
		}

		public void SetLookAtPosition(Vector3 lookAtPosition) { mv_lookAtPosition = lookAtPosition; }
		public float GetLookAtWeight() { return mv_lookAtWeight; }
		public Vector3 GetLookAtPosition() { return mv_lookAtPosition; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { fullPathHash = Get(mv_stateHashes, layerIndex) };
		}

		// Root motion of the locomotion clip: with applyRootMotion, the object moves forward at the speed parameter.
		internal void ApplyRootMotion(float deltaTime)
		{
			if (applyRootMotion && !string.IsNullOrEmpty(rootMotionSpeedParameter))
			{
				transform.position += transform.forward * (GetFloat(rootMotionSpeedParameter) * deltaTime);
			}
		}

		// Host only: the state the layer is in (the engine's state machine would set it).
		public void SetCurrentState(int layerIndex, int fullPathHash)
		{
			mv_stateHashes[layerIndex] = fullPathHash;
		}

		// A child object named after the bone, made on first request.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string boneName = humanBoneId.ToString();
			Transform bone = transform.Find(boneName);
			if (bone == null)
			{
				bone = new GameObject(boneName).transform;
				bone.SetParent(transform, false);
			}
			return bone;
		}
	}
}
