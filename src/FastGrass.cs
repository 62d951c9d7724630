/*
 * Lays out grass as a fixed set of legacy particles at stored positions. Start emits
 * packedGrassCount particles, or half as many if halfMe is set. The first Update reads them back
 * and places each one from the parallel x, y and z lists, so the lists need at least that many
 * entries; with halfMe every second entry is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGrass : MonoBehaviour {
	public const int MAX_GRASS = 5000;
	public float m_GrassSize = 0.5f;
	
	public Material[] myMaterial;
	
	public List<float> xPositions = new List<float>();
	public List<float> yPositions = new List<float>();
	public List<float> zPositions = new List<float>();
	
	public bool m_UseLocalPosition;
	public int packedGrassCount;
	private bool halfMe;
	private int _currentGrassCount;
	private bool _canInitialise;
	private ParticleEmitter _emitter;
	private ParticleRenderer _renderer;
	private Particle[] _particles;
	private float xPos;
	private float yPos;
	private float zPos;
	
	void Start () {
		_emitter = GetComponent<ParticleEmitter>();
		_renderer = GetComponent<ParticleRenderer>();
		_particles = particleEmitter.particles;
		_currentGrassCount = packedGrassCount;
		if(halfMe) {
			_currentGrassCount /= 2;
		}
		
		_emitter.maxEmission = _currentGrassCount;
		_emitter.minEmission = _currentGrassCount;
		_emitter.enabled = true;
		_emitter.Emit(_currentGrassCount);
		_renderer.enabled = true;
		_canInitialise = true;
	}
	
	void Update () {
		if (_canInitialise) {
			_canInitialise = false;
			
			_particles = particleEmitter.particles;
			for (int i = 0; i < _particles.Length; i++) {
				
				int number = i;
				if(halfMe) {
					number *= 2;
				}
				
				xPos = xPositions[number];
				yPos = yPositions[number];
				zPos = zPositions[number];
				
				// Size is random in [m_GrassSize, 1.5 × m_GrassSize), e.g. 0.5 to 0.75. Y is
				// raised by half the size so the blade's base sits at the stored height.
				float size = m_GrassSize + UnityEngine.Random.value * m_GrassSize * 0.5f;
				_particles[i].size = size;
				_particles[i].position = new Vector3(xPos, yPos + size * 0.5f, zPos);
				if (m_UseLocalPosition)
					_particles[i].position += transform.position;
			}
			
			// The particle array is a copy, so the edited array must be written back to take
			// effect.
			_emitter.particles = _particles;
		}
	}
}
