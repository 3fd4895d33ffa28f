/*
 * Animal caches its outlines, wanderer, animator, audio source and character at Awake, and
 * chicken-type animals also register with the chicken manager at that point.
 */
using cakeslice;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.AI;

public class Animal : Entity
{
    [HideInInspector] public Outline[] outlines;
    [HideInInspector] public Wanderer wanderer;
    [HideInInspector] public Animator animator;
    [HideInInspector] public Character character;
    [HideInInspector] AudioSource audioSource;
    [HideInInspector] public BuildingScript building;

    public virtual void Awake()
    {
        outlines = GetComponentsInChildren<Outline>(true);
        wanderer = GetComponent<Wanderer>();
        animator = GetComponentInChildren<Animator>();
        audioSource = GetComponent<AudioSource>();
        character = GetComponent<Character>();

        // Registration happens only here, once per chicken at Awake.
        if (characterType == CharacterType.Chicken)
        {
            Toolbox.instance.chickenManager.AddAnimal(this);
        }
    }

    public void PlaySound()
    {
        audioSource.Play();
    }
}
