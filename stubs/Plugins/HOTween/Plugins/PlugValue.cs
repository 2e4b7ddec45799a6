// Stand-in for HOTween (Holoville.HOTween.Plugins): reaching a target's member by name, and easing between values of each tweened type.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	/// <summary>
	/// A field or property of the target's type (or one of its bases), public or not.
	/// </summary>
	public class PlugMember
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public readonly Type type;
		readonly PropertyInfo property;
		readonly FieldInfo field;

		PlugMember(PropertyInfo p_property, FieldInfo p_field)
		{
			property = p_property;
			field = p_field;
			type = p_property != null ? p_property.PropertyType : p_field.FieldType;
		}

		public static PlugMember Find(object p_target, string p_name)
		{
			if (p_target == null) {
				return null;
			}
			for (Type type = p_target.GetType(); type != null; type = type.BaseType) {
				PropertyInfo property = type.GetProperty(p_name, Flags);
				if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0) {
					return new PlugMember(property, null);
				}
				FieldInfo field = type.GetField(p_name, Flags);
				if (field != null && !field.IsInitOnly) {
					return new PlugMember(null, field);
				}
			}
			return null;
		}

		public object Get(object p_target)
		{
			return property != null ? property.GetValue(p_target, null) : field.GetValue(p_target);
		}

		public void Set(object p_target, object p_value)
		{
			if (property != null) {
				property.SetValue(p_target, p_value, null);
			} else {
				field.SetValue(p_target, p_value);
			}
		}
	}

	public static class PlugValue
	{
		/// <summary>
		/// A value given for a member of another type: a number for any number type, a Vector2 or
		/// Vector3 for the other.
		/// </summary>
		public static object ConvertTo(object p_value, Type p_type)
		{
			if (p_value == null || p_type.IsInstanceOfType(p_value)) {
				return p_value;
			}
			if (p_value is Vector3 && p_type == typeof(Vector2)) {
				Vector3 v = (Vector3)p_value;
				return new Vector2(v.x, v.y);
			}
			if (p_value is Vector2 && p_type == typeof(Vector3)) {
				Vector2 v = (Vector2)p_value;
				return new Vector3(v.x, v.y, 0f);
			}
			if (p_value is IConvertible && typeof(IConvertible).IsAssignableFrom(p_type)) {
				return Convert.ChangeType(p_value, p_type);
			}
			return p_value;
		}

		public static object Add(object p_a, object p_b)
		{
			if (p_a is Vector2) {
				Vector2 a = (Vector2)p_a, b = (Vector2)p_b;
				return new Vector2(a.x + b.x, a.y + b.y);
			}
			if (p_a is Vector3) {
				Vector3 a = (Vector3)p_a, b = (Vector3)p_b;
				return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
			}
			if (p_a is Vector4) {
				Vector4 a = (Vector4)p_a, b = (Vector4)p_b;
				return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
			}
			if (p_a is Color) {
				Color a = (Color)p_a, b = (Color)p_b;
				return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
			}
			return FromDouble(Convert.ToDouble(p_a) + Convert.ToDouble(p_b), p_a.GetType());
		}

		public static object Lerp(object p_from, object p_to, float p_t)
		{
			if (p_from is Vector2) {
				Vector2 a = (Vector2)p_from, b = (Vector2)p_to;
				return new Vector2(L(a.x, b.x, p_t), L(a.y, b.y, p_t));
			}
			if (p_from is Vector3) {
				Vector3 a = (Vector3)p_from, b = (Vector3)p_to;
				return new Vector3(L(a.x, b.x, p_t), L(a.y, b.y, p_t), L(a.z, b.z, p_t));
			}
			if (p_from is Vector4) {
				Vector4 a = (Vector4)p_from, b = (Vector4)p_to;
				return new Vector4(L(a.x, b.x, p_t), L(a.y, b.y, p_t), L(a.z, b.z, p_t), L(a.w, b.w, p_t));
			}
			if (p_from is Color) {
				Color a = (Color)p_from, b = (Color)p_to;
				return new Color(L(a.r, b.r, p_t), L(a.g, b.g, p_t), L(a.b, b.b, p_t), L(a.a, b.a, p_t));
			}
			if (p_from is Quaternion && p_to is Vector3) {
				// A rotation given as euler angles turns through them, whole turns included.
				return Quaternion.Euler((Vector3)Lerp(((Quaternion)p_from).eulerAngles, p_to, p_t));
			}
			if (p_from is Quaternion) {
				Quaternion a = (Quaternion)p_from, b = (Quaternion)p_to;
				// The shorter way round: flip b when the two point apart, then normalise.
				float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1f : 1f;
				float x = L(a.x, b.x * sign, p_t), y = L(a.y, b.y * sign, p_t), z = L(a.z, b.z * sign, p_t), w = L(a.w, b.w * sign, p_t);
				float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
				return length > 0 ? new Quaternion(x / length, y / length, z / length, w / length) : b;
			}
			if (p_from is IConvertible) {
				double a = Convert.ToDouble(p_from);
				return FromDouble(a + (Convert.ToDouble(p_to) - a) * p_t, p_from.GetType());
			}
			return p_t < 1f ? p_from : p_to;
		}

		static float L(float p_a, float p_b, float p_t)
		{
			return p_a + (p_b - p_a) * p_t;
		}

		static object FromDouble(double p_value, Type p_type)
		{
			if (p_type == typeof(float) || p_type == typeof(double) || p_type == typeof(decimal)) {
				return Convert.ChangeType(p_value, p_type);
			}
			return Convert.ChangeType(Math.Round(p_value), p_type);
		}

		/// <summary>
		/// Eased share of the way for a share of the time, both 0..1.
		/// </summary>
		public static float Ease(EaseType p_ease, float p_t)
		{
			if (p_t <= 0f) {
				return 0f;
			}
			if (p_t >= 1f) {
				return 1f;
			}
			switch (p_ease) {
			case EaseType.EaseInQuart:
				return p_t * p_t * p_t * p_t;
			case EaseType.EaseOutCubic:
				float u = p_t - 1f;
				return u * u * u + 1f;
			case EaseType.EaseInCirc:
				return 1f - (float)Math.Sqrt(1f - p_t * p_t);
			case EaseType.EaseInBounce:
				return 1f - Bounce(1f - p_t);
			case EaseType.EaseOutBounce:
				return Bounce(p_t);
			default:
				return p_t;
			}
		}

		/// <summary>
		/// Falls to 1 and bounces three times, each bounce lower and shorter.
		/// </summary>
		static float Bounce(float p_t)
		{
			const float k = 7.5625f;
			if (p_t < 1f / 2.75f) {
				return k * p_t * p_t;
			}
			if (p_t < 2f / 2.75f) {
				p_t -= 1.5f / 2.75f;
				return k * p_t * p_t + 0.75f;
			}
			if (p_t < 2.5f / 2.75f) {
				p_t -= 2.25f / 2.75f;
				return k * p_t * p_t + 0.9375f;
			}
			p_t -= 2.625f / 2.75f;
			return k * p_t * p_t + 0.984375f;
		}
	}
}
