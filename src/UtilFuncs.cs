using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

// 공용 함수: 데이터 문자열 변환, 이동/페이드 코루틴, 베지어 곡선, 실제 시간 대기
public static class UtilFuncs
{
	// 패시브 종류는 데이터 이름 그대로 쓴다 (PassiveManager 가 이 이름으로 PassiveEffect 필드를 고른다)
	public static string GetPassiveType(string type)
	{
		return type;
	}

	public static E.ACHIEVEMANT GetAchieveType(string type)
	{
		return (E.ACHIEVEMANT)Enum.Parse(typeof(E.ACHIEVEMANT), type);
	}

	public static E.REWARDTYPE GetRewardType(string type)
	{
		return (E.REWARDTYPE)Enum.Parse(typeof(E.REWARDTYPE), type);
	}

	// time 초 동안 (게임 시간) 월드 위치를 pos 로 옮긴 뒤 callback(null). z 는 그대로 둔다.
	public static IEnumerator GameObjectMoveTo(GameObject obj, Vector2 pos, float time, CallbackDelegate callback)
	{
		Vector3 start = obj.transform.position;
		return Move(obj.transform, false, start, new Vector3(pos.x, pos.y, start.z), time, callback);
	}

	public static IEnumerator GameObjectMoveToLocal(GameObject obj, Vector2 pos, float time, CallbackDelegate callback)
	{
		Vector3 start = obj.transform.localPosition;
		return Move(obj.transform, true, start, new Vector3(pos.x, pos.y, start.z), time, callback);
	}

	public static IEnumerator RectTransformMoveToLocal(RectTransform rect, Vector2 pos, float time, CallbackDelegate callback)
	{
		return GameObjectMoveToLocal(rect.gameObject, pos, time, callback);
	}

	// pos 에서 시작해 원래 자리로 돌아온다
	public static IEnumerator RectTransformMoveFromLocal(RectTransform rect, Vector2 pos, float time, CallbackDelegate callback)
	{
		Vector3 end = rect.localPosition;
		Vector3 start = new Vector3(pos.x, pos.y, end.z);
		rect.localPosition = start;
		return Move(rect, true, start, end, time, callback);
	}

	static IEnumerator Move(Transform target, bool local, Vector3 start, Vector3 end, float time, CallbackDelegate callback)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			SetPosition(target, local, Vector3.Lerp(start, end, elapsed / time));
			yield return null;
		}
		SetPosition(target, local, end);

		if (callback != null)
			callback(null);
	}

	static void SetPosition(Transform target, bool local, Vector3 pos)
	{
		if (local)
			target.localPosition = pos;
		else
			target.position = pos;
	}

	public static IEnumerator ImageFadeTo(Image image, float alpha, float time)
	{
		return Fade(image, alpha, time);
	}

	// 페이드가 끝나면 꺼 버린다
	public static IEnumerator ImageFadeToAndDisapear(Image image, float alpha, float time)
	{
		yield return Fade(image, alpha, time);
		image.gameObject.SetActive(false);
	}

	public static IEnumerator TextFadeTo(Text text, float alpha, float time)
	{
		return Fade(text, alpha, time);
	}

	static IEnumerator Fade(Graphic graphic, float alpha, float time)
	{
		float startAlpha = graphic.color.a;
		float elapsed = 0f;
		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			SetAlpha(graphic, Mathf.Lerp(startAlpha, alpha, elapsed / time));
			yield return null;
		}
		SetAlpha(graphic, alpha);
	}

	static void SetAlpha(Graphic graphic, float alpha)
	{
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}

	// 3차 베지어 곡선 위의 점 steps+1 개 (start 에서 end 까지)
	public static void calcBezier(Vector3 start, Vector3 end, Vector3 control1, Vector3 control2, int steps, out List<Vector2> points)
	{
		points = new List<Vector2>();
		for (int i = 0; i <= steps; i++)
		{
			float t = (float)i / steps;
			float u = 1f - t;
			Vector3 p = start * (u * u * u) + control1 * (3f * u * u * t) + control2 * (3f * u * t * t) + end * (t * t * t);
			points.Add(p);
		}
	}

	// 스프라이트가 텍스처 일부(아틀라스)면 그 부분만 잘라 새 텍스처로 만든다
	public static Texture2D textureFromSprite(Sprite sprite)
	{
		if (sprite.rect.width == sprite.texture.width)
			return sprite.texture;

		Rect rect = sprite.textureRect;
		Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
		texture.SetPixels(sprite.texture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height));
		texture.Apply();
		return texture;
	}

	// Time.timeScale 과 상관없이 실제 시간으로 기다린다
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}
}
